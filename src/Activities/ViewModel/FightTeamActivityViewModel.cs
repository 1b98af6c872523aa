using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using GaldeDex.Activities.FightTeam.Model;
using GaldeDex.Activities.FightTeam.ViewModel;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Activities.Generic.ViewModel;
using GaldeDex.Data;
using GaldeDex.DataObjects;
using GaldeDex.DataObjects.Model;
using GaldeDex.Helpers;
using GaldeDex.MVVM;

namespace GaldeDex.Activities.ViewModel
{
	/// <summary>
	/// The team fight activities (team kerugi, team matsogi): their fights, bracket, results and
	/// ranking, and the teams' dialog.
	/// </summary>
	public sealed class FightTeamActivityViewModel : FightActivityViewModelBase<
		DataObjects.Model.TeamAttributeModel, DataObjects.Model.SportsmanAttributeModel>, IFightActivityViewModel
	{
		#region Init

		public FightTeamActivityViewModel()
		{
			Init();
		}

		private void Init()
		{
			Attributes = new CompetitionAttributeModel();
			GridViewModel = new FightTeamGridViewModel { ParentViewModel = this };
		}

		#endregion

		#region CompetitionViewModel

		private ISubDocumentViewModel _competitionViewModel, _resultsViewModel;

		public ISubDocumentViewModel CompetitionViewModel
		{
			get { return Page(ref _competitionViewModel, () => new CompetitionViewModel()); }
			set { _competitionViewModel = value; }
		}

		public ISubDocumentViewModel ResultsViewModel
		{
			get { return Page(ref _resultsViewModel, () => new ResultsViewModel()); }
			set { _resultsViewModel = value; }
		}

		/// <summary>
		/// A page is made when its view first asks for it, as a page of this activity.
		/// </summary>
		private ISubDocumentViewModel Page(ref ISubDocumentViewModel page, Func<ISubDocumentViewModel> create)
		{
			if (page == null)
			{
				page = create();
				GaldeDex.MVVM.ViewModelExtensions.SetParentViewModel((ISupportParentViewModel)page, this);
				page.Initialize();
				ViewModels.Add(page);
				page.Refresh();
			}
			return page;
		}

		#endregion

		#region Attributes

		public CompetitionAttributeModel Attributes
		{
			get { return GetProperty(() => Attributes); }
			set { SetProperty(() => Attributes, value, OnAttributesChanged); }
		}

		private void OnAttributesChanged(CompetitionAttributeModel oldAttributes)
		{
			if (oldAttributes != null)
				oldAttributes.Modified -= Attributes_Modified;
			if (Attributes != null)
				Attributes.Modified += Attributes_Modified;
		}

		private void Attributes_Modified(object sender, EventArgs e)
		{
			RaiseModified();
		}

		/// <summary>
		/// The bracket of the discipline chosen in GridDiscipline.
		/// </summary>
		public FightTeamGridViewModel GridViewModel { get; private set; }

		public IDisciplineModel GridDiscipline
		{
			get { return GetProperty(() => GridDiscipline); }
			set { SetProperty(() => GridDiscipline, value, () => GridViewModel.Fights = Fights.Where(f => f.Discipline == value).ToList()); }
		}

		#endregion

		#region Actions

		/// <summary>
		/// Shows the team in the team dialog; Apply there writes it back to the original.
		/// </summary>
		public bool EditTeam(ITeamModel<DataObjects.Model.TeamAttributeModel, DataObjects.Model.SportsmanAttributeModel> team,
							 ref ITeamModel<DataObjects.Model.TeamAttributeModel, DataObjects.Model.SportsmanAttributeModel> original,
							 bool readOnly, Action<ITeamModel<DataObjects.Model.TeamAttributeModel, DataObjects.Model.SportsmanAttributeModel>> beginAssign = null)
		{
			beginAssign?.Invoke(team);
			var viewModel = new EditTeamViewModel { Team = team, ReadOnly = readOnly };
			viewModel.SetParentViewModel(this);
			((ISupportParameter)viewModel).Parameter = original;
			viewModel.Initialize();
			GetService<IWindowService>("editTeamDialog").Show(viewModel);
			if (viewModel.IsModified)
				RaiseModified();
			return viewModel.IsModified;
		}

		public void EditFight(IFightModel fight, IFightModel original)
		{
			var viewModel = new EditFightViewModel();
			viewModel.SetParentViewModel(this);
			((ISupportParameter)viewModel).Parameter = fight;
			viewModel.Initialize();
			GetService<IWindowService>("editFightDialog").Show(viewModel);
		}

		#endregion

		#region Fights

		/// <summary>
		/// Every team of a discipline with fights must stand in one of its fights.
		/// </summary>
		internal override bool CheckFights(IEnumerable<ITeamDisciplineModel> teamDisciplines, IDisciplineModel sportDisciplineItem)
		{
			var fights = Fights.Where(f => f.Discipline == sportDisciplineItem).ToList();
			return !fights.Any() || teamDisciplines.All(td => fights.Any(f => f.TeamModelBlue == td.TeamModel || f.TeamModelRed == td.TeamModel));
		}

		public override bool GetInvertColors()
		{
			return Attributes.InvertColors;
		}

		protected override string GetArbiterSubType()
		{
			return Activity.ActivityString.Value;
		}

		protected override void WriteArbitrParameters(XmlDocument doc)
		{
			doc.DocumentElement.CreateAttribute<int>("courts", Attributes.CourtCount);
			doc.DocumentElement.CreateAttribute<int>("days", Attributes.DayCount);
			doc.DocumentElement.CreateAttribute<int>("rounds", Attributes.RoundCount);
			doc.DocumentElement.CreateAttribute<int>("round_duration", Attributes.RoundDuration);
		}

		/// <summary>
		/// Reports are grouped as the fight activity groups team fights.
		/// </summary>
		protected override string GetGroupingBy()
		{
			return "TN";
		}

		/// <summary>
		/// The teams show in the results; there is no sub-document of their own.
		/// </summary>
		protected override void ShowTeams()
		{
			if (ResultsViewModel != null)
				ActivateViewModel(ResultsViewModel);
		}

		/// <summary>
		/// The teams' entries in the disciplines are read before the fights: the ranking writes to
		/// them.
		/// </summary>
		protected override void OnRefresh()
		{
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
		}

		/// <summary>
		/// The fights are written, and the places and points the ranking gave the teams.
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
	}
}
