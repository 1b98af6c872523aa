using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using System;
using System.Collections.Generic;
using System.Linq;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Activities.Generic.ViewModel;
using GaldeDex.DataObjects.Logic;
using GaldeDex.DataObjects.Model;
using GaldeDex.Model;
using GaldeDex.Properties;
using GaldeDex.ViewModel;
using VgrSoft.Logging;

namespace GaldeDex.Activities.ViewModel
{
	using Activities.Attempt.Model;
	using Activities.Attempt.ViewModel;

	public sealed class AttemptActivityViewModel : AttemptActivityViewModelBase<
		DataObjects.Model.TeamAttributeModel, DataObjects.Model.SportsmanAttributeModel>, IAttemptActivityViewModel
	{
		#region Init

		public AttemptActivityViewModel()
		{
			Init();
		}

		private void Init()
		{
			// The attempts each entry makes, read and written with the activity.
			Attributes = new CompetitionAttributeModel();
		}

		#endregion

		#region CompetitionViewModel

		private ISubDocumentViewModel _competitionViewModel, _sportsmansViewModel, _sortitionViewModel, _attemptsViewModel, _resultsViewModel;

		public ISubDocumentViewModel CompetitionViewModel
		{
			get { return Page(ref _competitionViewModel, () => new CompetitionViewModel()); }
			set { _competitionViewModel = value; }
		}

		public ISubDocumentViewModel SportsmansViewModel
		{
			get { return Page(ref _sportsmansViewModel, () => new SportsmansViewModel()); }
			set { _sportsmansViewModel = value; }
		}

		public ISubDocumentViewModel SortitionViewModel
		{
			get { return Page(ref _sortitionViewModel, () => new SortitionViewModel()); }
			set { _sortitionViewModel = value; }
		}

		public ISubDocumentViewModel AttemptsViewModel
		{
			get { return Page(ref _attemptsViewModel, () => new AttemptsViewModel()); }
			set { _attemptsViewModel = value; }
		}

		public ISubDocumentViewModel ResultsViewModel
		{
			get { return Page(ref _resultsViewModel, () => new ResultsViewModel()); }
			set { _resultsViewModel = value; }
		}

		#endregion

		#region Attributes

		public CompetitionAttributeModel Attributes
		{
			get { return GetProperty(() => Attributes); }
			set { SetProperty(() => Attributes, value, OnAttributesChanged); }
		}

		protected override GaldeDex.Data.IDataTransferObject CompetitionAttributes { get { return Attributes; } }

		private static readonly string AttributesPropertyNameInternal =
			ExpressionUtils.GetPropertyName<FightActivityViewModel>(vm => vm.Attributes);
		public string AttributesPropertyName { get { return AttributesPropertyNameInternal; } }

		private void Attributes_Modified(object sender, EventArgs e)
		{
			RaiseModified();
		}

		/// <summary>
		/// Moves the Modified subscription from the old attributes to the new ones, so edits in a
		/// replaced object stop marking this view model as changed.
		/// </summary>
		private void OnAttributesChanged(CompetitionAttributeModel oldAttributes)
		{
			if (oldAttributes != null)
				oldAttributes.Modified -= Attributes_Modified;
			
			if (Attributes != null)
				Attributes.Modified += Attributes_Modified;
		}
		
		#endregion

		#region Actions

		#region Error

		#region IsErrorSport

		/// <summary>
		/// The attempt activities export their data for the site and import request files.
		/// </summary>
		protected override bool CanExportDataSite()
		{
			return true;
		}

		#endregion

		#region IsFileSport

		protected override bool CanExportFilesSite()
		{
			return base.CanExportFilesSite();
		}

		#endregion

		#endregion

		#region ImportFile

		protected override bool CanImportFile()
		{
			return true;
		}

		#endregion

		#region Sortition

		/// <summary>
		/// Returns true when the draw of every discipline with teams is right; otherwise passes
		/// the failing disciplines to errorsAction and returns false.
		/// </summary>
		internal bool CheckSortition(Action<IList<IDisciplineModel>> errorsAction)
		{
			var teamDisciplines = Teams.SelectMany(t => t.TeamDisciplines).ToList();

			var errorItems = (from d in SportDisciplineItems
							  where teamDisciplines.Any(td => td.DisciplineId == d.Id)
							  where LotValidator.Validate(teamDisciplines, d) != null
							  select d).ToList();

			var result = errorItems.Count == 0;
			if (!result)
				errorsAction(errorItems);
			return result;
		}

		/// <summary>
		/// An entry the draw gave a lot that has no attempts gets AttemptCount of them, numbered
		/// from 1, each linked to the one before; the activity's save writes them.
		/// </summary>
		internal void CreateAttempts(IEnumerable<ITeamDisciplineModel> teamDisciplines)
		{
			foreach (var td in teamDisciplines.Where(td => td.Lot != null && !Attempts.Any(a => a.TeamId == td.TeamId && a.DisciplineId == td.DisciplineId)))
			{
				IAttemptModel prev = null;
				for (var num = 1; num <= Attributes.AttemptCount; num++)
				{
					var attempt = new AttemptModel
					{
						ActivityId = Activity.Id,
						DisciplineId = td.DisciplineId,
						TeamId = td.TeamId,
						Num = num,
						Attempt = prev,
						Discipline = SportDisciplineItems.FirstOrDefault(d => d.Id == td.DisciplineId),
						TeamModel = Teams.FirstOrDefault(t => t.Id == td.TeamId),
					};
					attempt.Initialize();
					Attempts.Add(attempt);
					prev = attempt;
				}
			}
		}

		#endregion

		#region Clear

		protected override void ClearCollections()
		{
			base.ClearCollections();
		}

		#endregion

		#region EditTeam

		public bool EditTeam(ITeamModel<DataObjects.Model.TeamAttributeModel, DataObjects.Model.SportsmanAttributeModel> team,
							 ref ITeamModel<DataObjects.Model.TeamAttributeModel, DataObjects.Model.SportsmanAttributeModel> original,
							 bool readOnly, Action<ITeamModel<DataObjects.Model.TeamAttributeModel, DataObjects.Model.SportsmanAttributeModel>> beginAssign = null)
		{
			var originalTeam = original;
			// Captured as a local because a ref parameter cannot be used inside a lambda; the edit
			// is copied onto the original only when the dialog reports it done.
			Action<ITeamModel<DataObjects.Model.TeamAttributeModel, DataObjects.Model.SportsmanAttributeModel>> editedAction = editedTeam =>
														{
															originalTeam.Assign(editedTeam);
															originalTeam.Id = editedTeam.Id;
															RaiseModified();
														};
			beginAssign?.Invoke(team);
			// The edit dialog writes the team's entries when applied; the original takes the edit.
			var viewModel = new EditSportsmanViewModel { Team = team, ReadOnly = readOnly };
			GaldeDex.MVVM.ViewModelExtensions.SetParentViewModel(viewModel, this);
			viewModel.Initialize();
			GetService<IWindowService>("editSportsmanDialog").Show(viewModel);
			editedAction(team);
			return true;
		}
		#endregion

		#region OnChanged

		protected override string GetGroupingBy()
		{
			var vm = Document;
			return vm == null || vm.Competition == null ? null : vm.Competition.Location;
		}
		#endregion

		#region Refresh

		protected override void OnRefresh()
		{
			var refreshTimeStart = DateTime.Now;

			// A team is kept when no grouping is set or its first sportsman is of the grouping's
			// location, so teams with no sportsmen pass only when no grouping is set.
			var groupByItem = GetGroupingBy();
			foreach (var team in Teams.Where(t => !string.IsNullOrWhiteSpace(groupByItem) && t.Sportsmans.FirstOrDefault()?.Location != groupByItem).ToList())
				Teams.Remove(team);

			// The teams' entries in the disciplines, then the attempts, are read.
			RefreshTeamDisciplines();
			LoadAttempts();

			var refreshTime = DateTime.Now - refreshTimeStart;

			// Slow refreshes over 10 seconds are logged with the activity id, row count and elapsed
			// time.
			if (refreshTime.TotalSeconds > 10)
			{
				Logger.GetInstance().Info(" Activity Refresh is more than 10 seconds. id = {0}, rows = {1}, time = {2}", Activity.Id, Teams.Count, refreshTime);
			}

			// Selects the first row, or clears the selection when the list is empty.
			SelectedIndex = Teams.Count > 0 ? 0 : -1;

		}

		#endregion

		#region Error

		/// <summary>
		/// Lists the disciplines whose draw has errors; the one picked is made active on the draw
		/// page.
		/// </summary>
		internal void OnSoritionErrors(IList<IDisciplineModel> errorItems)
		{
			var errorsViewModel = new GaldeDex.ViewModel.ErrorsViewModel();
			errorsViewModel.Options = new System.Collections.ObjectModel.ObservableCollection<IOptionModel>();
			foreach (var item in errorItems)
			{
				errorsViewModel.Options.Add(new OptionModel<string> { Title = item.Title, Value = Resources.SortitionErrors });
			}
			Messenger.Default.Register<RequestEvent<IOptionModel, IOptionModel>>(errorsViewModel, e =>
			{
				if (e.Sender != errorsViewModel)
					return;
				Messenger.Default.Unregister(errorsViewModel);
				((SortitionViewModel)SortitionViewModel).ClickSportDisciplineCommand.Execute(errorItems[errorsViewModel.Options.IndexOf(e.Value)]);
				errorsViewModel.Close();
			});

			GaldeDex.MVVM.ViewModelExtensions.SetParentViewModel(errorsViewModel, this);
			GetService<IWindowService>("errorsDialog").Show(errorsViewModel);
		}

		#endregion

		#region Save

		protected override void OnSave()
		{
			// Saving writes the attempts.
			SaveAttempts();
		}
		#endregion

		#region ShowTeams

		protected override void ShowTeams()
		{
			if (SportsmansViewModel != null)
				ActivateViewModel(SportsmansViewModel);
		}

		#endregion

		#endregion
	}
}
