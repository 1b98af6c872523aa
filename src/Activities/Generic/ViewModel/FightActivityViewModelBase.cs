/*
 * Base view model for fight activities: it keeps the activity's fights in an observable
 * collection, loads and saves them through the document's database, and turns fight results into
 * places and points on the teams' discipline entries. Each fight in Fights is subscribed to for
 * Modified and PropertyChanged. A winner change moves teams on to the fights it feeds and ranks
 * its discipline again through UpdateRanking, which first resets the entries' places and points.
 * Removing disciplines, teams or win reasons clears the fights' references to them, and the
 * directory menus ask before such removals touch teams or fights. Tools export fights to an XML
 * file, read their results back by fight id, and process all fights; subclasses give the court,
 * day, third-place and numbering settings and write their own export parameters.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Xml;
using GaldeDex.Activities.Generic.Model;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Data;
using GaldeDex.Data.Model;
using GaldeDex.DataObjects;
using GaldeDex.DataObjects.Json.Put;
using GaldeDex.DataObjects.Model;
using GaldeDex.Helpers;
using GaldeDex.Model;
using GaldeDex.MVVM;
using GaldeDex.Properties;

namespace GaldeDex.Activities.Generic.ViewModel
{
	/// <summary>
	/// TEAMATTR and SPATTR are passed on unchanged to TeamActivityViewModel; both must be classes
	/// with parameterless constructors that implement IAttributeModel of themselves.
	/// </summary>
	public abstract class FightActivityViewModelBase<TEAMATTR, SPATTR> : TeamActivityViewModel<TEAMATTR, SPATTR>, IFightWinReasonModelProvider, IWinReasonModelProvider
		where TEAMATTR : class, IAttributeModel<TEAMATTR>, new()
		where SPATTR : class, IAttributeModel<SPATTR>, new()
	{
		#region Constructors

		public FightActivityViewModelBase()
		{
			// Init runs in the constructor, so Fights is never null when the handlers and queries
			// below read it.
			Init();
		}

		private void Init()
		{
			// Assigning through the Fights setter runs OnFightsChanged, which subscribes to this
			// empty collection so that fights added later get their handlers.
			Fights = new ObservableCollection<IFightModel>();
			GridViewModel = new FightTeam.ViewModel.FightTeamGridViewModel { ParentViewModel = this as IFightActivityViewModel };
		}

		#endregion Constructors

		#region IFightWinReasonModelProvider

		bool IFightWinReasonModelProvider.ProcessAuto(IFightModel fightModel, ITeamModel winner)
		{
			// Returns false and leaves the fight untouched when there is no winner. Otherwise
			// scores are filled only if both are empty, and then the default win reason (the first
			// item marked IsDefault, or null), the winner and IsDone are set.
			var winReasonModel = ((IWinReasonModelProvider)this).ResolveDefaultWinReason();

			if (winner == null)
				return false;

			((IFightWinReasonModelProvider)this).SetScoresAuto(fightModel, winner);

			fightModel.WinReasonModel = winReasonModel;
			fightModel.WinnerTeamModel = winner;
			fightModel.IsDone = true;

			return true;
		}

		void IFightWinReasonModelProvider.SetScoresAuto(IFightModel fightModel, ITeamModel winner)
		{
			// Scores already entered for either side are kept, and no random scores are drawn.
			// Otherwise two values from 0 to 10 are drawn and the larger goes to the winner: for
			// {3, 7} with blue winning, Blue gets 7 and Red gets 3. A winner that is neither team
			// leaves both scores empty.
			var random = new Random(Guid.NewGuid().GetHashCode());
			if (fightModel.ScoreBlue.HasValue || fightModel.ScoreRed.HasValue)
				return;

			// The HashSet keeps drawing until it holds two different values, so the scores never
			// tie.
			var scores = new HashSet<int>();
			while (scores.Count < 2)
				scores.Add(random.Next(0, 11));

			if (winner == fightModel.TeamModelBlue)
			{
				fightModel.ScoreBlue = scores.Max();
				fightModel.ScoreRed = scores.Min();
			}
			else if (winner == fightModel.TeamModelRed)
			{
				fightModel.ScoreBlue = scores.Min();
				fightModel.ScoreRed = scores.Max();
			}
		}

		#endregion IFightWinReasonModelProvider

		#region IWinReasonModelProvider

		IWinReasonModel IWinReasonModelProvider.ResolveDefaultWinReason()
		{
			// Null when no win reason is marked default; ProcessAuto then stores a null win
			// reason.
			return this.WinReasonItems.FirstOrDefault(item => item.IsDefault);
		}

		#endregion IWinReasonModelProvider

		#region Properties

		public ObservableCollection<IFightModel> Fights
		{
			get => GetProperty(() => Fights);
			// The callback receives the previous collection, so OnFightsChanged can move the event
			// subscriptions from it to the new one.
			set => SetProperty(() => Fights, value, OnFightsChanged);
		}

		/// <summary>
		/// The disciplines with their fights, as the fights dialog plans them on courts and days.
		/// </summary>
		public ObservableCollection<DisciplineItemViewModel> DisciplineItems
		{
			get { return GetProperty(() => DisciplineItems); }
			private set { SetProperty(() => DisciplineItems, value); }
		}

		#endregion Properties

		#region Private methods

		private void Fight_Modified(object sender, EventArgs e)
		{
			// Any change inside a fight marks the whole activity modified.
			RaiseModified();
		}

		private void Fight_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var fight = sender as IFightModel;
			// Only a change of the winner has effects; other property changes are ignored.
			if (e.PropertyName == fight.WinnerTeamModelPropertyName)
			{
				// The winner goes on to the fights this one feeds, and the loser to a bronze fight.
				foreach (var next in Fights.Where(f => f.FightModelBlue == fight || f.FightModelRed == fight).ToList())
				{
					// The slot is chosen by which feeder this fight is for the next fight. For
					// example, a semifinal won by team A puts A in the final and its loser in the
					// third-place fight.
					var team = next.ThirdPlace ? fight.ResolveLoserTeam() : fight.WinnerTeamModel;
					if (next.FightModelBlue == fight)
						next.TeamModelBlue = team;
					else
						next.TeamModelRed = team;
				}
				// The ranking is rebuilt from scratch for the whole discipline, so a changed or
				// cleared winner also takes back the places it gave before.
				var fightsInDiscipline = Fights.Where(f => f.Discipline == fight.Discipline);
				this.UpdateRanking(fight.Discipline, fightsInDiscipline);
			}
		}

		private void Fights_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// A Reset, which Clear raises, does not mark the activity modified here; ClearFights
			// raises Modified itself. A Reset carries no OldItems, so the methods that clear the
			// collection unsubscribe the fights before clearing.
			if (e.Action != NotifyCollectionChangedAction.Reset)
				RaiseModified();

			if (e.OldItems != null && e.OldItems.Count > 0)
				foreach (IFightModel item in e.OldItems)
				{
					item.Modified -= new EventHandler(Fight_Modified);
					item.PropertyChanged -= Fight_PropertyChanged;
				}

			// Added fights are subscribed so their changes and winners reach this view model;
			// removed ones are unsubscribed above.
			if (e.NewItems != null && e.NewItems.Count > 0)
				foreach (IFightModel item in e.NewItems)
				{
					item.Modified += new EventHandler(Fight_Modified);
					item.PropertyChanged += Fight_PropertyChanged;
				}
		}

		protected override void OnDisciplineRemoved(IDisciplineModel discipline)
		{
			// Fights of the removed discipline stay in the collection but lose their discipline
			// before the base removal runs.
			Fights.Where(f => f.Discipline == discipline).ToList().ForEach(f => f.Discipline = null);
			base.OnDisciplineRemoved(discipline);
		}

		private void OnFightsChanged(ObservableCollection<IFightModel> oldFights)
		{
			// Handlers leave the old collection and each of its fights, then join the new
			// collection and each fight it already holds. Without this, fights loaded by
			// LoadFights would never mark the activity modified or update the ranking.
			if (oldFights != null)
			{
				foreach (IFightModel item in oldFights)
				{
					item.Modified -= new EventHandler(Fight_Modified);
					item.PropertyChanged -= Fight_PropertyChanged;
				}

				oldFights.CollectionChanged -= new NotifyCollectionChangedEventHandler(Fights_CollectionChanged);
			}

			var newFights = Fights;
			if (newFights != null)
			{
				newFights.CollectionChanged += new NotifyCollectionChangedEventHandler(Fights_CollectionChanged);

				foreach (IFightModel item in newFights)
				{
					item.Modified += new EventHandler(Fight_Modified);
					item.PropertyChanged += Fight_PropertyChanged;
				}
			}
		}

		protected override void OnTeamRemoved(ITeamModel<TEAMATTR, SPATTR> team)
		{
			Fights.ForEach(f =>
			{
				// Both sides are checked separately, so the team is cleared from whichever side
				// holds it; the fights themselves stay.
				if (f.TeamModelBlue != null && f.TeamModelBlue == team)
					f.TeamModelBlue = null;
				if (f.TeamModelRed != null && f.TeamModelRed == team)
					f.TeamModelRed = null;
			});
			base.OnTeamRemoved(team);
		}

		protected override void OnWinReasonRemoved(IWinReasonModel item)
		{
			// Fights that used the removed win reason keep their result but lose the reason.
			Fights.Where(f => f.WinReasonModel == item).ToList().ForEach(f => f.WinReasonModel = null);
			base.OnWinReasonRemoved(item);
		}

		internal bool CheckSortition(Action<IList<IDisciplineModel>> errorsAction)
		{
			// A discipline is reported once. It fails when any entry lacks a lot or, if all
			// entries are drawn, when CheckFights fails for it. errorsAction is called only when
			// some discipline fails, and may be null.
			var errorItems = new List<IDisciplineModel>();

			Action<IEnumerable<ITeamDisciplineModel>, IDisciplineModel> action = (teamDisciplines, sportDisciplineItem) =>
			{
				if (!CheckSortition(teamDisciplines))
					errorItems.Add(sportDisciplineItem);
				else if (!this.CheckFights(teamDisciplines, sportDisciplineItem))
					errorItems.Add(sportDisciplineItem);
			};

			this.EnumerateAllDisciplines(action);

			if (!errorItems.Any())
				return true;

			if (errorsAction != null)
				errorsAction(errorItems);

			return false;
		}

		/// <summary>
		/// Calls the action with the entries of each discipline that has any.
		/// </summary>
		private void EnumerateAllDisciplines(Action<IEnumerable<ITeamDisciplineModel>, IDisciplineModel> action)
		{
			// Entries of all teams are gathered once. Each discipline, in SportDisciplineItems
			// order, then gets its own entries, and a discipline with no entries is skipped, so
			// CheckSortition never reports it.
			var allTeamDisciplines = Teams.SelectMany(t => t.TeamDisciplines).ToList();
			foreach (var discipline in SportDisciplineItems)
			{
				var teamDisciplines = allTeamDisciplines.Where(td => td.Discipline == discipline).ToList();
				if (teamDisciplines.Any())
					action(teamDisciplines, discipline);
			}
		}

		/// <summary>
		/// The draw of a discipline is done when every entrant has a lot.
		/// </summary>
		private static bool CheckSortition(IEnumerable<ITeamDisciplineModel> teamDisciplines)
		{
			// True for an empty sequence, since All holds vacuously.
			return teamDisciplines.All(td => td.Lot.HasValue);
		}

		protected override void ClearCollections()
		{
			// Each fight's handlers and the collection's own handler are removed before Clear, so
			// the Reset raised by Clear reaches no handler here.
			foreach (IFightModel fight in Fights)
			{
				fight.Modified -= new EventHandler(Fight_Modified);
				fight.PropertyChanged -= Fight_PropertyChanged;
				fight.Detach();
			}
			Fights.CollectionChanged -= new NotifyCollectionChangedEventHandler(Fights_CollectionChanged);
			base.ClearCollections();
			Fights.Clear();
		}

		internal void ClearFights(bool detach)
		{
			// With detach, the places and points in every discipline that has fights are reset
			// first, because those fights' results no longer count. Without detach, as ResetFights
			// uses it, the fights stay intact so they can be added back.
			if (detach)
				Fights.Select(f => f.Discipline).Distinct().ForEach(this.ResetTeamsInDiscipline);
			foreach (IFightModel fight in Fights)
			{
				fight.Modified -= new EventHandler(Fight_Modified);
				fight.PropertyChanged -= Fight_PropertyChanged;
				if (detach)
					fight.Detach();
			}
			// Modified is raised explicitly because Fights_CollectionChanged skips the Reset that
			// Clear raises.
			Fights.Clear();
			RaiseModified();
		}

		protected override void CollectData(CompetitionObject comp)
		{
			base.CollectData(comp);

			// Fights are attached only when the competition's activity object is a
			// FightActivityObject, which is what CreateActivityObject returns.
			if (comp.Activities is FightActivityObject faObject)
				faObject.AssignFights(Fights);
		}

		protected override ActivityObject CreateActivityObject()
		{
			return new FightActivityObject();
		}

		protected override DictionaryObject CreateDictionaryObject()
		{
			return new FightDictionaryObject();
		}

		protected override void InitializeDirectories()
		{
			// Rebuilt from scratch on each call. Each menu item opens a directory dialog whose
			// CancelDelete handler asks before deleting anything that is in use.
			if (!Directories.IsNullOrEmpty())
				Directories.Clear();

			var menuItemAgeCategories = new MenuItemModel() { Header = Resources.AgeCategories };
			menuItemAgeCategories.ItemCommand = new DelegateCommand(() =>
			{
				var viewModel = new AgeDirectoryViewModel();
				viewModel.Title = Resources.AgeCategories;
				viewModel.SetParentViewModel(this);
				// Removing age categories affects the disciplines with those ages. The user is
				// asked first about teams entered in them, then about their fights, and No at
				// either question sets Cancel. With nothing in use, the deletion goes ahead
				// without a question.
				viewModel.CancelDelete += (s, e) =>
				{
					var ages = e.Items;
					var disciplines = SportDisciplineItems.Where(d => ages.Any(a => d.AgeModel == a));
					var teams = Teams.Where(t => t.TeamDisciplines.Any(td => disciplines.Contains(td.Discipline)));
					if (teams.Any() && this.MessageBoxService.Show(TextUtils.FormatTeams(Resources.FormatAreYouSureYouWantToRemoveAgesForTeams, teams.ToList()), Resources.ConfirmDeletion, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.No)
					{
						e.Cancel = true;
						return;
					}
					var fights = Fights.Where(f => disciplines.Contains(f.Discipline)).ToList();
					if (fights.Any() && this.MessageBoxService.Show(TextUtils.FormatFights(Resources.FormatAreYouSureYouWantToRemoveAgesForFights, fights.ToList()), Resources.ConfirmDeletion, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.No)
					{
						e.Cancel = true;
						return;
					}
				};
				viewModel.Initialize();
				var windowService = this.GetService<IWindowService>("AgeDirectoryDialogService");
				windowService.Show(viewModel);
			});

			var menuItemSportDisciplines = new MenuItemModel() { Header = Resources.SportDisciplines };
			menuItemSportDisciplines.ItemCommand = new DelegateCommand(() =>
			{
				var viewModel = new SportDisciplineDirectoryViewModel();
				viewModel.Title = $"{Resources.SportDisciplines} {this.SportDisciplineTitle}";
				viewModel.SetParentViewModel(this);
				// The same two questions as for ages, but for the disciplines being deleted
				// themselves.
				viewModel.CancelDelete += (s, e) =>
				{
					var disciplines = SportDisciplineItems.Where(d => e.Items.Contains(d));
					var teams = Teams.Where(t => t.TeamDisciplines.Any(td => disciplines.Contains(td.Discipline)));
					if (teams.Any() && this.MessageBoxService.Show(TextUtils.FormatTeams(Resources.FormatAreYouSureYouWantToRemoveDisciplinesForTeams, teams.ToList()), Resources.ConfirmDeletion, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.No)
					{
						e.Cancel = true;
						return;
					}
					var fights = Fights.Where(f => disciplines.Contains(f.Discipline)).ToList();
					if (fights.Any() && this.MessageBoxService.Show(TextUtils.FormatFights(Resources.FormatAreYouSureYouWantToRemoveDisciplinesForFights, fights.ToList()), Resources.ConfirmDeletion, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.No)
					{
						e.Cancel = true;
						return;
					}
				};
				viewModel.Initialize();
				var windowService = this.GetService<IWindowService>("SportDisciplineDirectoryDialogService");
				windowService.Show(viewModel);
			});

			var menuItemWinReason = new MenuItemModel() { Header = Resources.WinReasons };
			menuItemWinReason.ItemCommand = new DelegateCommand(() =>
			{
				var viewModel = new WinReasonDirectoryViewModel();
				viewModel.Title = Resources.WinReasons;
				viewModel.SetParentViewModel(this);
				// Only fights refer to win reasons, so a single question is asked.
				viewModel.CancelDelete += (s, e) =>
				{
					var fights = Fights.Where(f => e.Items.Contains(f.WinReasonModel));
					if (fights.Any() && MessageBoxService.Show(TextUtils.FormatFights(Resources.FormatAreYouSureYouWantToRemoveWinReasons, fights.ToList()), Resources.ConfirmDeletion, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.No)
					{
						e.Cancel = true;
						return;
					}
				};
				viewModel.Initialize();
				var windowService = this.GetService<IWindowService>("WinReasonDirectoryDialogService");
				windowService.Show(viewModel);
			});

			Directories = new ObservableCollection<IMenuItem>(new IMenuItem[] { menuItemAgeCategories, menuItemSportDisciplines, menuItemWinReason });
		}

		protected override void InitializeTools()
		{
			if (!Tools.IsNullOrEmpty())
				Tools.Clear();

			var menuItemExport = new MenuItemModel() { Header = Resources.ExportToArbitr };
			menuItemExport.ItemCommand = new DelegateCommand(() =>
			{
				// The export runs as the document's animated action, showing the Saving message; a
				// cancelled file dialog does nothing.
				var saveDialog = this.GetService<ISaveFileDialogService>("ExportFileDialogService");
				if (saveDialog.ShowDialog())
				{
					string filePath = saveDialog.GetFullFileName();
					InvokeWithAnimationEventArgs e = new InvokeWithAnimationEventArgs(Resources.Saving);
					e.Action = new Action(() =>
					{
						this.ExportArbitr(filePath);
					});
					Document.RaiseInvokeWithAnimation(e);
				}
			});

			var menuItemImport = new MenuItemModel() { Header = Resources.ImportFromArbitr };
			menuItemImport.ItemCommand = new DelegateCommand(() =>
			{
				// The import runs the same way as the export, showing the Import message.
				var openDialog = this.GetService<IOpenFileDialogService>("ImportFileDialogService");
				if (openDialog.ShowDialog())
				{
					string filePath = openDialog.GetFullFileName();
					InvokeWithAnimationEventArgs e = new InvokeWithAnimationEventArgs(Resources.Import);
					e.Action = new Action(() =>
					{
						this.ImportArbitr(filePath);
					});
					Document.RaiseInvokeWithAnimation(e);
				}
			});

			// Byes and fights a team goes on from with no opponent are processed for all fights.
			var menuItemProcess = new MenuItemModel() { Header = Resources.ProcessAllFights };
			// RunFights goes through Fights in collection order, which puts larger denominators
			// first within a day. A bye processed in an early round has therefore already put its
			// winner into the next fight when that fight's turn comes.
			menuItemProcess.ItemCommand = new DelegateCommand(() => RunFights(Fights.ToList()));

			Tools = new ObservableCollection<IMenuItem>(new IMenuItem[] { menuItemExport, menuItemImport, menuItemProcess });
		}

		protected void LoadFights()
		{
			// Rows become FightModel objects with their stored ids. Those ids are then resolved to
			// this activity's disciplines, feeder fights, teams and win reasons, and an id with no
			// match leaves the reference null.
			var db = ((IDBProvider)Document).DB;
			long activityId = Activity.Id.Value;
			var fights = new List<IFightModel>();
			using (var tFights = db.SelectFightForActivity(activityId))
			{
				foreach (DataRow rFight in tFights.Rows)
				{
					var fightId = rFight.GetInt64(Constants.COLUMN_FIGHT_ID_NAME);
					var fight = new FightModel()
					{
						Id = fightId,
						ExtId = rFight.GetInt64(Constants.COLUMN_FIGHT_EXTID),
						ActivityId = rFight.GetInt64(Constants.COLUMN_FIGHT_ACTIVITYID),
						DisciplineId = rFight.GetInt64(Constants.COLUMN_FIGHT_DISCIPLINEID),
						TeamBlue = rFight.GetInt64(Constants.COLUMN_FIGHT_TEAMBLUE),
						TeamRed = rFight.GetInt64(Constants.COLUMN_FIGHT_TEAMRED),
						FightBlue = rFight.GetInt64(Constants.COLUMN_FIGHT_FIGHTBLUE),
						FightRed = rFight.GetInt64(Constants.COLUMN_FIGHT_FIGHTRED),
						WinnerTeam = rFight.GetInt64(Constants.COLUMN_FIGHT_WINNERTEAM),
						ScoreBlue = rFight.GetInt32(Constants.COLUMN_FIGHT_SCOREBLUE),
						ScoreRed = rFight.GetInt32(Constants.COLUMN_FIGHT_SCORERED),
						AbsenceBlue = rFight.GetBoolean(Constants.COLUMN_FIGHT_ABSENCEBLUE).Value,
						AbsenceRed = rFight.GetBoolean(Constants.COLUMN_FIGHT_ABSENCERED).Value,
						WinReason = rFight.GetNullableString(Constants.COLUMN_FIGHT_WINREASON),
						WinReasonId = rFight.GetInt64(Constants.COLUMN_FIGHT_WINREASONID),
						Day = rFight.GetInt32(Constants.COLUMN_FIGHT_DAY).Value,
						Court = rFight.GetInt32(Constants.COLUMN_FIGHT_COURT).Value,
						Round = rFight.GetInt32(Constants.COLUMN_FIGHT_ROUND).Value,
						TotalRounds = rFight.GetInt32(Constants.COLUMN_FIGHT_TOTALROUNDS).Value,
						Denominator = rFight.GetInt32(Constants.COLUMN_FIGHT_DENOMINATOR).Value,
						NumRound = rFight.GetInt32(Constants.COLUMN_FIGHT_NUMROUND).Value,
						Num = rFight.GetNullableString(Constants.COLUMN_FIGHT_NUM),
						NumInternal = rFight.GetNullableString(Constants.COLUMN_FIGHT_NUMINTERNAL),
						ThirdPlace = rFight.GetBoolean(Constants.COLUMN_FIGHT_THIRDPLACE).Value,
						IsDone = rFight.GetBoolean(Constants.COLUMN_FIGHT_ISDONE).Value,
						IsActive = rFight.GetBoolean(Constants.COLUMN_FIGHT_ISACTIVE).Value
					};
					fight.ParentViewModel = this;
					fight.Discipline = SportDisciplineItems.FirstOrDefault(d => d.Id == fight.DisciplineId);
					// Feeder fights are searched only among the fights already read, so a feeder
					// is linked only if it comes earlier in the table than the fight it feeds.
					fight.FightModelBlue = fight.FightBlue == null ? null : fights.FirstOrDefault(f => f.Id == fight.FightBlue);
					fight.FightModelRed = fight.FightRed == null ? null : fights.FirstOrDefault(f => f.Id == fight.FightRed);
					if (fight.TeamBlue != null)
					{
						var team = Teams.FirstOrDefault(t => t.Id == fight.TeamBlue);
						fight.TeamModelBlue = team;
					}
					if (fight.TeamRed != null)
					{
						var team = Teams.FirstOrDefault(t => t.Id == fight.TeamRed);
						fight.TeamModelRed = team;
					}
					if (fight.WinnerTeam != null)
					{
						var team = Teams.FirstOrDefault(t => t.Id == fight.WinnerTeam);
						// The winner is set before Fights is assigned, when no PropertyChanged
						// handler is attached yet, so loading neither moves teams on nor ranks
						// again.
						fight.WinnerTeamModel = team;
					}
					if (fight.WinReasonId != null)
						fight.WinReasonModel = WinReasonItems.FirstOrDefault(d => d.Id == fight.WinReasonId);
					fight.Initialize();
					fights.Add(fight);
				}
			}
			// The order is by day, then larger denominator first (8, 4, 2, 1, so earlier rounds
			// come first), then third-place fights before the final of the same denominator. Only
			// when every fight has a discipline does it go on by the discipline's age, sex and
			// ValueFrom. The age key is AgeCat when there is no age model, else the model's
			// AgeFrom or null. ResetFights and SaveFights sort the same way.
			var source = fights.OrderBy(f => f.Day).ThenByDescending(f => f.Denominator).ThenByDescending(f => f.ThirdPlace);
			if (fights.All(f => f.Discipline != null))
				source = source.ThenBy(f => f.Discipline.AgeModel == null ? f.Discipline.AgeCat : f.Discipline.AgeModel.AgeFrom.HasValue ? f.Discipline.AgeModel.AgeFrom.Value : default(int?))
					.ThenBy(f => f.Discipline.Sex)
					.ThenBy(f => f.Discipline.ValueFrom);
			// Assigning the new collection runs OnFightsChanged, which subscribes to every loaded
			// fight.
			Fights = new ObservableCollection<IFightModel>(source);
		}

		internal void RemoveFights(IList<IFightModel> fights)
		{
			// The affected disciplines are taken before the fights are removed, and each is ranked
			// again on the fights it keeps.
			var disciplines = fights.Select(f => f.Discipline).Distinct().ToList();
			// Each Remove raises a collection event that unsubscribes the fight and marks the
			// activity modified; the fights are detached only after all of them are out of the
			// collection.
			fights.ForEach(item =>
			{
				Fights.Remove(item);
			});
			fights.ForEach(item =>
			{
				item.Detach();
			});
			// A discipline left with no fights still has its entries' places and points reset,
			// because UpdateRanking resets before it checks for fights.
			disciplines.ForEach(d => this.UpdateRanking(d, Fights.Where(f => f.Discipline == d).ToList()));
		}

		internal void ResetFights()
		{
			var source = Fights.OrderBy(f => f.Day).ThenByDescending(f => f.Denominator).ThenByDescending(f => f.ThirdPlace);
			if (Fights.All(f => f.Discipline != null))
				source = source.ThenBy(f => f.Discipline.AgeModel == null ? f.Discipline.AgeCat : f.Discipline.AgeModel.AgeFrom.HasValue ? f.Discipline.AgeModel.AgeFrom.Value : default(int?))
					.ThenBy(f => f.Discipline.Sex)
					.ThenBy(f => f.Discipline.ValueFrom);

			// ToList is needed here: the query reads Fights lazily, and ClearFights empties it
			// next.
			var newFights = source.ToList();

			ClearFights(false);
			// Each Add raises a collection event that subscribes the fight again and marks the
			// activity modified.
			newFights.ForEach(Fights.Add);
		}

		protected void ResetTeamsInDiscipline(IDisciplineModel disciplineItemModel)
		{
			// Every team's entry for this discipline gets zero places and points, which is the
			// state UpdateRanking builds on.
			Teams.ForEach(t =>
			{
				t.TeamDisciplines.ForEach(td =>
				{
					if (td.Discipline == disciplineItemModel)
					{
						td.PlaceFrom = 0;
						td.PlaceTo = 0;
						td.Points = 0;
					}
				});
			});
		}

		internal void RunFights(IEnumerable<IFightModel> fights)
		{
			// A fight that can be processed is processed with this view model passed in, and
			// becomes inactive when that succeeds. Otherwise a fight fed by exactly one earlier
			// fight, with no team on either side, is made inactive; for example, FightModelBlue is
			// set, FightModelRed is null, and both teams are still null.
			foreach (var fight in fights)
			{
				if (fight.CanProcess())
				{
					if (fight.Process(this))
						fight.IsActive = false;
				}
				else
				{
					var teams = new List<ITeamModel>() { fight.TeamModelBlue, fight.TeamModelRed };
					var preFights = new List<IFightModel>() { fight.FightModelBlue, fight.FightModelRed };
					if (preFights.Count(f => f != null) == 1)
						if (teams.All(t => t == null))
							fight.IsActive = false;
				}
			}
		}

		/// <summary>
		/// Each discipline item holds the fights of its discipline, in the order of Fights.
		/// </summary>
		internal void RefreshDisciplineItems()
		{
			// Each discipline model's Fights is replaced by a new collection in Fights order. It
			// is a snapshot, so later changes to Fights show only after another refresh.
			DisciplineItems = new ObservableCollection<DisciplineItemViewModel>(SportDisciplineItems.Select(d =>
			{
				d.Fights = new ObservableCollection<IFightModel>(Fights.Where(f => f.Discipline == d));
				return new DisciplineItemViewModel { DisciplineItemModel = d, Title = d.Name };
			}));
		}

		/// <summary>
		/// The teams' entries in the disciplines are read before the fights: the ranking writes to
		/// them.
		/// </summary>
		protected override void OnRefresh()
		{
			RefreshTeamDisciplines();
			LoadFights();
			// Discipline items are built last, from the fights just loaded.
			RefreshDisciplineItems();
		}

		/// <summary>
		/// The fights are written, and the places and points the ranking gave the entries.
		/// </summary>
		protected override void OnSave()
		{
			// Fights are saved first. The entries are then matched by the id column of the table,
			// which is named TeamDiscipline before the assignment.
			SaveFights();
			var db = Document.DB;
			using (var table = db.SelectTeamDisciplinesForActivity(Activity.Id.Value))
			{
				table.TableName = "TeamDiscipline";
				AssignUtils.Assign(db, "id", table, Teams.SelectMany(t => t.TeamDisciplines).ToList(), teamDisciplines => teamDisciplines);
			}
		}

		/// <summary>
		/// Shows the fight in the fight dialog, where its scores, winner and win reason are entered.
		/// </summary>
		public void EditFight(IFightModel fight, IFightModel original)
		{
			ShowDialog(new EditFightViewModel(), fight, "editFightDialog");
		}

		/// <summary>
		/// Shows the dialog that plans the disciplines' fights on courts and days.
		/// </summary>
		public void EditFights()
		{
			// Fights are planned once every discipline is drawn, unless draw errors are ignored;
			// the disciplines that are not drawn are reported.
			if (!Settings.Default.IgnoreSortitionErrors && !CheckSortition(errorItems =>
				MessageBoxService.ShowMessage(string.Join(Environment.NewLine, errorItems.Select(d => d.Name)), Resources.SortitionErrors, MessageButton.OK, MessageIcon.Warning)))
				return;
			ShowDialog(new EditFightsViewModel(), this, "editFightsDialog");
		}

		/// <summary>
		/// Shows the dialog in the view's window service of that name, as a dialog of this activity
		/// on the parameter it edits.
		/// </summary>
		protected void ShowDialog(GaldeDex.ViewModel.EditDialogViewModel viewModel, object parameter, string name)
		{
			viewModel.SetParentViewModel(this);
			((ISupportParameter)viewModel).Parameter = parameter;
			viewModel.Initialize();
			GetService<IWindowService>(name).Show(viewModel);
		}

		/// <summary>
		/// Moves the Modified subscription from the old attributes to the new ones.
		/// </summary>
		protected void OnAttributesChanged(INotifyModified oldAttributes, INotifyModified attributes)
		{
			if (oldAttributes != null)
				oldAttributes.Modified -= Attributes_Modified;
			if (attributes != null)
				attributes.Modified += Attributes_Modified;
		}

		private void Attributes_Modified(object sender, EventArgs e)
		{
			RaiseModified();
		}

		protected void SaveFights()
		{
			// AssignUtils.Assign is given this activity's fight table, the id column, the fights
			// and a function that orders them in the same way as LoadFights.
			var db = ((IDBProvider)Document).DB;
			long activityId = Activity.Id.Value;
			Func<IList<IFightModel>, IEnumerable<IFightModel>> action = fights =>
			{
				var sortedFights = fights.OrderBy(f => f.Day).ThenByDescending(f => f.Denominator).ThenByDescending(f => f.ThirdPlace);
				if (fights.All(f => f.Discipline != null))
					sortedFights = sortedFights.ThenBy(f => f.Discipline.AgeModel == null ? f.Discipline.AgeCat : f.Discipline.AgeModel.AgeFrom.HasValue ? f.Discipline.AgeModel.AgeFrom.Value : default(int?))
					.ThenBy(f => f.Discipline.Sex)
					.ThenBy(f => f.Discipline.ValueFrom);
				return sortedFights;
			};
			using (DataTable tFights = db.SelectFightForActivity(activityId))
			{
				AssignUtils.Assign(db, Constants.COLUMN_FIGHT_ID_NAME, tFights, this.Fights, action);
			}
		}

		protected void UpdateRanking(IDisciplineModel discipline, IEnumerable<IFightModel> fightsInDiscipline)
		{
			// Entries are reset first, so a discipline with no fights ends with zero places and
			// points.
			this.ResetTeamsInDiscipline(discipline);
			if (!fightsInDiscipline.Any())
				return;

			bool anyThirdPlace = fightsInDiscipline.Any(f => f.ThirdPlace);
			// Fights with winners are taken by ascending denominator, with the final before the
			// third-place fight. The groups below therefore meet denominator 1 first, and each
			// later group finds the ranks of the teams that went further.
			var fightsWithWinners = fightsInDiscipline.OrderBy(f => f.Denominator).ThenBy(f => f.ThirdPlace).Where(f => f.WinnerTeamModel != null);
			var teams = fightsInDiscipline.SelectMany(f => new ITeamModel[] { f.TeamModelBlue, f.TeamModelRed }).Distinct().Where(t => t != null);
			int totalRanks = 0;
			if (fightsWithWinners.Any())
			{
				// totalRanks is the number of distinct teams in the discipline and caps the last
				// shared place. It stays 0 only when no fight has a winner, and then nothing is
				// ranked.
				totalRanks = teams.Count();
			}
			var points = Activity.ActivityString.ActivityItem.Points;
			var rankList = new List<IRankModel>();
			// GroupBy keeps the order of first appearance, so the groups come by ascending
			// denominator.
			foreach (var groupedFights in fightsWithWinners.GroupBy(f => f.Denominator))
			{
				var denominator = groupedFights.Key;
				// Denominator 1 holds the final and the third-place fight. The final's winner is
				// 1st with one win and its loser 2nd; the third-place winner is 3rd with one win
				// and its loser 4th.
				if (denominator == 1)
				{
					foreach (var fight in groupedFights)
					{
						if (!fight.ThirdPlace)
						{
							var rank1 = new RankModel() { PlaceFrom = 1, PlaceTo = 1, Discipline = discipline, TeamModel = fight.WinnerTeamModel, WinCount = 1 };
							rank1.Initialize();
							rankList.Add(rank1);
							if (fight.ResolveLoserTeam() != null)
							{
								var rank2 = new RankModel() { PlaceFrom = 2, PlaceTo = 2, Discipline = discipline, TeamModel = fight.ResolveLoserTeam() };
								rank2.Initialize();
								rankList.Add(rank2);
							}
						}
						else
						{
							var rank3 = new RankModel() { PlaceFrom = 3, PlaceTo = 3, Discipline = discipline, TeamModel = fight.WinnerTeamModel, WinCount = 1 };
							rank3.Initialize();
							rankList.Add(rank3);
							if (fight.ResolveLoserTeam() != null)
							{
								var rank4 = new RankModel() { PlaceFrom = 4, PlaceTo = 4, Discipline = discipline, TeamModel = fight.ResolveLoserTeam() };
								rank4.Initialize();
								rankList.Add(rank4);
							}
						}
					}
				}
				else
				{
					var ranksInDenominator = new List<Tuple<RankModel, IRankModel>>();
					foreach (var fight in groupedFights)
					{
						// A winner already ranked from a later round gains a win here. For
						// example, the champion among 8 teams counts the final, the semifinal and
						// the quarterfinal, for WinCount 3.
						var winnerRank = rankList.FirstOrDefault(r => r.TeamModel == fight.WinnerTeamModel);
						if (winnerRank != null)
							winnerRank.WinCount += 1;
						var loser = fight.ResolveLoserTeam();
						// A loser not yet ranked shares places from denominator + 1 to twice the
						// denominator (to 3 for denominator 2), capped at totalRanks. Semifinal
						// losers get 3–3, and quarterfinal losers 5–8, or 5–6 with 6 teams. A
						// loser already ranked, such as a semifinal loser who played the
						// third-place fight, keeps that rank.
						if (loser != null && !rankList.Any(r => r.TeamModel == loser))
						{
							var placeFrom = fight.Denominator + 1;
							var placeTo = Math.Min(fight.Denominator == 2 ? fight.Denominator + 1 : fight.Denominator * 2, totalRanks);
							var rank = new RankModel() { PlaceFrom = placeFrom, PlaceTo = placeTo, Discipline = discipline, TeamModel = loser };
							ranksInDenominator.Add(Tuple.Create(rank, winnerRank));
						}
					}
					// For quarterfinals, the shared places are split by whom a loser lost to. The
					// loser to the 1st-place team gets 5 and the loser to the 2nd-place team gets
					// 6; with third-place fights, the losers to the 3rd and 4th get 7 and 8. Any
					// other loser gets the next free place as PlaceFrom and keeps its PlaceTo.
					if (denominator == 4)
					{
						var processedRanks = new HashSet<IRankModel>();
						int minRank = denominator + 1;
						Action<int> fitPlace = place =>
						{
							var t = ranksInDenominator.FirstOrDefault(t1 => t1.Item2 != null && t1.Item2.PlaceFrom == place);
							if (t != null)
							{
								t.Item1.PlaceFrom = t.Item1.PlaceTo = minRank;
								processedRanks.Add(t.Item1);
								minRank++;
							}
						};
						fitPlace(1);
						fitPlace(2);
						if (anyThirdPlace)
						{
							fitPlace(3);
							fitPlace(4);
						}
						ranksInDenominator.ForEach(t =>
						{
							if (processedRanks.Contains(t.Item1))
								return;
							t.Item1.PlaceFrom = minRank;
						});
					}
					// Only now are the new ranks initialized and added, so losers of the same
					// round are not seen by the rankList lookups in that round.
					ranksInDenominator.ForEach(r => r.Item1.Initialize());
					ranksInDenominator.ForEach(r => rankList.Add(r.Item1));
				}
			}
			rankList.ForEach(r =>
			{
				// Points are the place points for the rank's PlaceFrom, if any are defined, plus
				// WinPoints for each win. For example, a team placed 1st after 3 wins gets the
				// 1st-place points plus 3 × WinPoints.
				var point = points.FirstOrDefault(p => p.Place == r.PlaceFrom);
				if (point != null)
					r.Points += point.Value;
				r.Points += r.WinCount * points.WinPoints;
			});
			rankList.ForEach(r =>
			{
				// The result goes to the team's entry for this discipline; a team of another model
				// type, or one without such an entry, gets nothing.
				var team = r.TeamModel as ITeamModel<TeamAttributeModel, SportsmanAttributeModel>;
				if (team != null)
				{
					var td = team.TeamDisciplines.FirstOrDefault(item => item.Discipline == discipline);
					if (td != null)
					{
						td.PlaceFrom = r.PlaceFrom;
						td.PlaceTo = r.PlaceTo;
						td.Points = r.Points;
					}
				}
			});
			// The temporary rank models are detached once their values have been copied to the
			// entries.
			rankList.ForEach(r => r.Detach());
		}

		private void ExportArbitr(string filePath)
		{
			// The document is built in memory and written to filePath only at the end. The root
			// gets the subtype from GetArbiterSubType and the current local time.
			var version = new Version("0.0");
			var doc = XmlUtils.CreateXmlDocument(DocumentType.Arbitr, version, "Str857");
			var root = doc.SelectSingleNode("Str935");
			root.CreateAttribute("Str976", GetArbiterSubType());
			root.CreateAttribute("Str977", XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Unspecified));
			// Competition data are written only when the document has a competition, and its dates
			// only when set, in UTC.
			if (Document.Competition != null)
			{
				var competitionElement = doc.CreateElement("Str397");
				competitionElement.CreateChild("Str562", Document.Competition.Name);
				competitionElement.CreateChild("Str549", Document.Competition.Location);
				if (Document.Competition.DateFrom.HasValue)
					competitionElement.CreateChild("Str418", XmlConvert.ToString(Document.Competition.DateFrom.Value, XmlDateTimeSerializationMode.Utc));
				if (Document.Competition.DateTo.HasValue)
					competitionElement.CreateChild("Str421", XmlConvert.ToString(Document.Competition.DateTo.Value, XmlDateTimeSerializationMode.Utc));
				competitionElement.CreateChild("Str554", Document.Competition.MainJudge);
				competitionElement.CreateChild("Str555", Document.Competition.MainSecretary);
				root.AppendChild(competitionElement);
			}

			// Subclass parameters come after the competition and before the fights.
			WriteArbitrParameters(doc);

			// No fights element is written when there are no fights.
			if (!Fights.IsNullOrEmpty())
			{
				var fightsElement = doc.CreateElement("Str458");
				root.AppendChild(fightsElement);
				foreach (var fight in Fights)
				{
					// Every fight is exported with its active flag, so fights with byes or ones
					// processed automatically come back with their winners.
					{
						var fightElement = doc.CreateElement("Str978");
						fightsElement.AppendChild(fightElement);
						fightElement.CreateAttribute<long>("Str979", fight.Id);
						fightElement.CreateAttribute<int>("Str422", fight.Day);
						fightElement.CreateAttribute<int>("Str414", fight.Court);
						fightElement.CreateAttribute<bool>("is_active", fight.IsActive);
						fightElement.CreateChild("Str572", fight.Num);
						fightElement.CreateChild("Str980", fight.NumInternal);
						fightElement.CreateChild("Str981", fight.Discipline?.Title);
						fightElement.CreateChild("Str982", fight.NameBlue);
						fightElement.CreateChild("Str983", fight.NameRed);
						fightElement.CreateChild<int>("Str984", fight.ScoreBlue);
						fightElement.CreateChild<int>("Str985", fight.ScoreRed);
						// One marker is written for a blue win, another for a red win and a third
						// when neither side won; ImportArbitr maps the first two back to teams.
						fightElement.CreateChild("Str700", fight.BlueWon ? "Str987" : fight.RedWon ? "Str986" : "Str113");
						fightElement.CreateChild("winreason", fight.WinReasonModel?.Name);
					}
				}
			}

			doc.Save(filePath);
		}

		private void ImportArbitr(string filePath)
		{
			var doc = new XmlDocument();
			doc.Load(filePath);
			// The fights ExportArbitr wrote are matched to this activity's fights by id, and their
			// discipline, active flag, scores, win reasons and winners come back; a fight the file
			// does not hold keeps its result.
			foreach (XmlNode fightElement in doc.DocumentElement.SelectNodes("Str458/Str978"))
			{
				// Each fight element's id attribute is parsed and compared with the fights' Id.
				var fight = Fights.FirstOrDefault(f => f.Id == XmlConvert.ToInt64(fightElement.Attributes["Str979"].Value));
				if (fight == null)
					continue;
				var discipline = fightElement.GetChild("Str981");
				// A missing or unknown discipline title keeps the fight's current discipline.
				fight.Discipline = SportDisciplineItems.FirstOrDefault(d => d.Title == discipline) ?? fight.Discipline;
				var isActive = fightElement.Attributes["is_active"];
				if (isActive != null)
					fight.IsActive = bool.Parse(isActive.Value);
				var winReason = fightElement.GetChild("winreason");
				// Unlike the discipline, a win reason whose name is missing or unknown clears the
				// fight's win reason.
				fight.WinReasonModel = WinReasonItems.FirstOrDefault(w => w.Name == winReason);
				var scoreBlue = fightElement.GetChild("Str984");
				var scoreRed = fightElement.GetChild("Str985");
				// A missing score becomes empty instead of keeping the old value.
				fight.ScoreBlue = scoreBlue == null ? default(int?) : XmlConvert.ToInt32(scoreBlue);
				fight.ScoreRed = scoreRed == null ? default(int?) : XmlConvert.ToInt32(scoreRed);
				var winner = fightElement.GetChild("Str700");
				// Any marker other than the blue or red one clears the winner, and IsDone follows
				// whether there is a winner. If the fight raises PropertyChanged for the winner,
				// Fight_PropertyChanged moves teams on and ranks the discipline again.
				fight.WinnerTeamModel = winner == "Str987" ? fight.TeamModelBlue : winner == "Str986" ? fight.TeamModelRed : null;
				fight.IsDone = fight.WinnerTeamModel != null;
			}
		}

		protected abstract void WriteArbitrParameters(XmlDocument doc);

		protected virtual string GetArbiterSubType()
		{
			// Subclasses can replace the subtype written on the export's root.
			return Activity.ActivityString.Value;
		}

		/// <summary>
		/// Every entrant of a discipline with fights must stand in one of its fights.
		/// </summary>
		internal virtual bool CheckFights(IEnumerable<ITeamDisciplineModel> teamDisciplines, IDisciplineModel sportDisciplineItem)
		{
			var fights = Fights.Where(f => f.Discipline == sportDisciplineItem).ToList();
			// A discipline with no fights yet passes. Otherwise each entry's team must stand as
			// blue or red in at least one fight of that discipline.
			return !fights.Any() || teamDisciplines.All(td => fights.Any(f => f.TeamModelBlue == td.TeamModel || f.TeamModelRed == td.TeamModel));
		}

		/// <summary>
		/// The courts, days and the third-place fights of the competition, as the fights dialog plans
		/// them.
		/// </summary>
		public abstract int CourtCount { get; }

		public abstract int DayCount { get; }

		public abstract bool ThirdPlace { get; }

		/// <summary>
		/// How the fights page numbers the fights.
		/// </summary>
		public abstract DataObjects.NumberingType NumberingType { get; }

		public abstract bool GetInvertColors();

		private ISubDocumentViewModel _teamsViewModel, _fightsViewModel;

		/// <summary>
		/// The entrants with their sportsmen, and the fights: the same pages for single and team fights.
		/// </summary>
		public ISubDocumentViewModel TeamsViewModel
		{
			get { return Page(ref _teamsViewModel, () => new FightTeam.ViewModel.TeamsViewModel()); }
			set { _teamsViewModel = value; }
		}

		public ISubDocumentViewModel FightsViewModel
		{
			get { return Page(ref _fightsViewModel, () => new Fight.ViewModel.FightsViewModel()); }
			set { _fightsViewModel = value; }
		}

		/// <summary>
		/// The bracket of the discipline chosen in GridDiscipline.
		/// </summary>
		public FightTeam.ViewModel.FightTeamGridViewModel GridViewModel { get; private set; }

		public IDisciplineModel GridDiscipline
		{
			get { return GetProperty(() => GridDiscipline); }
			// When the chosen discipline changes, the grid gets a snapshot list of that
			// discipline's fights; fights added later reach the grid only on another change.
			set { SetProperty(() => GridDiscipline, value, () => GridViewModel.Fights = Fights.Where(f => f.Discipline == value).ToList()); }
		}

		#endregion Private methods
	}
}
