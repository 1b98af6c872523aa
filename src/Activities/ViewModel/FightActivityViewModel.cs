using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using GaldeDex.Activities.Fight.Model;
using GaldeDex.Activities.Fight.ViewModel;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Activities.Generic.ViewModel;
using GaldeDex.Data;
using GaldeDex.DataObjects.Model;
using GaldeDex.Helpers;
using GaldeDex.MVVM;
using GaldeDex.Properties;

namespace GaldeDex.Activities.ViewModel
{
	/// <summary>
	/// The individual fight activities (kerugi, matsogi): their fights, results and ranking.
	/// </summary>
	public sealed class FightActivityViewModel : FightActivityViewModelBase<
		DataObjects.Model.TeamAttributeModel, DataObjects.Model.SportsmanAttributeModel>, IFightActivityViewModel
	{
		#region Init

		public FightActivityViewModel()
		{
			Init();
		}

		private void Init()
		{
			// Two courts on four days, as the fights dialog starts, until the competition says
			// otherwise.
			Attributes = new CompetitionAttributeModel { CourtCount = 2, DayCount = 4 };
			DisciplineItems = new ObservableCollection<DisciplineItemViewModel>();
		}

		#endregion

		#region CompetitionViewModel

		public ISubDocumentViewModel CompetitionViewModel { get; set; }

		public ISubDocumentViewModel FightsViewModel { get; set; }

		public ISubDocumentViewModel ResultsViewModel { get; set; }

		#endregion

		#region Attributes

		public CompetitionAttributeModel Attributes
		{
			get { return GetProperty(() => Attributes); }
			set { SetProperty(() => Attributes, value, OnAttributesChanged); }
		}

		private void Attributes_Modified(object sender, EventArgs e)
		{
			RaiseModified();
		}

		/// <summary>
		/// Moves the Modified subscription from the old attributes to the new ones.
		/// </summary>
		private void OnAttributesChanged(CompetitionAttributeModel oldAttributes)
		{
			if (oldAttributes != null)
				oldAttributes.Modified -= Attributes_Modified;

			if (Attributes != null)
				Attributes.Modified += Attributes_Modified;
		}

		/// <summary>
		/// The disciplines with their fights, as the fights dialog plans them on courts and days.
		/// </summary>
		public ObservableCollection<DisciplineItemViewModel> DisciplineItems
		{
			get { return GetProperty(() => DisciplineItems); }
			private set { SetProperty(() => DisciplineItems, value); }
		}

		public bool IsTeamFight
		{
			get { return Activity != null && Activity.IsTeam; }
		}

		#endregion

		#region Actions

		#region EditTeam

		/// <summary>
		/// Shows the entry's copy in the sportsman dialog, whose Apply writes it back to the
		/// original.
		/// </summary>
		public bool EditTeam(ITeamModel<DataObjects.Model.TeamAttributeModel, DataObjects.Model.SportsmanAttributeModel> team,
							 ref ITeamModel<DataObjects.Model.TeamAttributeModel, DataObjects.Model.SportsmanAttributeModel> original,
							 bool readOnly, Action<ITeamModel<DataObjects.Model.TeamAttributeModel, DataObjects.Model.SportsmanAttributeModel>> beginAssign = null)
		{
			beginAssign?.Invoke(team);
			var viewModel = new EditSportsmanViewModel { Team = team, ReadOnly = readOnly };
			viewModel.SetParentViewModel(this);
			((ISupportParameter)viewModel).Parameter = original;
			viewModel.Initialize();
			GetService<IWindowService>("editSportsmanDialog").Show(viewModel);
			return !readOnly;
		}

		#endregion

		#region EditFight

		/// <summary>
		/// Shows the fight in the fight dialog, where its scores, winner and win reason are entered.
		/// </summary>
		public void EditFight(IFightModel fight, IFightModel original)
		{
			var viewModel = new EditFightViewModel();
			viewModel.SetParentViewModel(this);
			((ISupportParameter)viewModel).Parameter = fight;
			viewModel.Initialize();
			GetService<IWindowService>("editFightDialog").Show(viewModel);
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
			var viewModel = new EditFightsViewModel();
			viewModel.SetParentViewModel(this);
			((ISupportParameter)viewModel).Parameter = this;
			viewModel.Initialize();
			GetService<IWindowService>("editFightsDialog").Show(viewModel);
		}

		#endregion

		#region Fights

		/// <summary>
		/// Each discipline item holds the fights of its discipline, in the order of Fights.
		/// </summary>
		private void RefreshDisciplineItems()
		{
			DisciplineItems = new ObservableCollection<DisciplineItemViewModel>(SportDisciplineItems.Select(d =>
			{
				d.Fights = new ObservableCollection<IFightModel>(Fights.Where(f => f.Discipline == d));
				return new DisciplineItemViewModel { DisciplineItemModel = d, Title = d.Name };
			}));
		}

		/// <summary>
		/// Every entrant of a discipline with fights must stand in one of its fights.
		/// </summary>
		internal override bool CheckFights(IEnumerable<ITeamDisciplineModel> teamDisciplines, IDisciplineModel sportDisciplineItem)
		{
			var fights = Fights.Where(f => f.Discipline == sportDisciplineItem).ToList();
			if (!fights.Any())
				return true;
			return teamDisciplines.All(td => fights.Any(f => f.TeamModelBlue == td.TeamModel || f.TeamModelRed == td.TeamModel));
		}

		public override bool GetInvertColors()
		{
			return Attributes.InvertColors;
		}

		protected override string GetArbiterSubType()
		{
			return Activity.ActivityString.Value;
		}

		/// <summary>
		/// The courts, days and rounds of the competition go with the fights.
		/// </summary>
		protected override void WriteArbitrParameters(XmlDocument doc)
		{
			doc.DocumentElement.CreateAttribute<int>("courts", Attributes.CourtCount);
			doc.DocumentElement.CreateAttribute<int>("days", Attributes.DayCount);
			doc.DocumentElement.CreateAttribute<int>("rounds", Attributes.RoundCount);
			doc.DocumentElement.CreateAttribute<int>("round_duration", Attributes.RoundDuration);
		}

		#endregion

		#region OnChanged

		/// <summary>
		/// Reports are grouped by the kind of fights.
		/// </summary>
		protected override string GetGroupingBy()
		{
			return IsTeamFight ? "TN" : "PC";
		}

		#endregion

		#region ShowTeams

		protected override void ShowTeams()
		{
			if (CompetitionViewModel != null)
				ActivateViewModel(CompetitionViewModel);
		}

		#endregion

		#region Refresh

		protected override void OnRefresh()
		{
			// The teams' entries in the disciplines are read first: the ranking writes to them.
			var teamDisciplines = Document.DB.GetTeamDisciplineModels(Activity.Id.Value);
			foreach (var team in Teams)
			{
				team.TeamDisciplines.Assign(teamDisciplines.Where(td => td.TeamId == team.Id));
				foreach (var td in team.TeamDisciplines)
				{
					td.TeamModel = team;
					td.Discipline = SportDisciplineItems.FirstOrDefault(d => d.Id == td.DisciplineId);
				}
			}
			LoadFights();
			RefreshDisciplineItems();
		}

		#endregion

		#region Save

		/// <summary>
		/// The fights are written, and the places and points the ranking gave the entries.
		/// </summary>
		protected override void OnSave()
		{
			SaveFights();
			var db = Document.DB;
			using (var table = db.SelectTeamDisciplinesForActivity(Activity.Id.Value))
			{
				table.TableName = "TeamDiscipline";
				AssignUtils.Assign(db, "id", table, Teams.SelectMany(t => t.TeamDisciplines).ToList(), teamDisciplines => teamDisciplines);
			}
		}

		#endregion

		#endregion
	}
}
