using System;
using System.Linq;
using System.Xml;
using GaldeDex.Activities.FightTeam.Model;
using GaldeDex.Activities.FightTeam.ViewModel;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Activities.Generic.ViewModel;
using GaldeDex.DataObjects.Model;
using GaldeDex.Helpers;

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

		#endregion

		#region Attributes

		public CompetitionAttributeModel Attributes
		{
			get { return GetProperty(() => Attributes); }
			set { SetProperty(() => Attributes, value, old => OnAttributesChanged(old, Attributes)); }
		}

		public override int CourtCount { get { return Attributes.CourtCount; } }

		public override int DayCount { get { return Attributes.DayCount; } }

		public override bool ThirdPlace { get { return Attributes.ThirdPlace; } }

		public override DataObjects.NumberingType NumberingType { get { return Attributes.NumberingType; } }

		protected override GaldeDex.Data.IDataTransferObject CompetitionAttributes { get { return Attributes; } }

		#endregion

		#region Actions

		/// <summary>
		/// Shows the team in the team dialog; Apply there writes it back to the original.
		/// The team dialog shows all its sportsmen, so the sportsman given is not used.
		/// </summary>
		public bool EditTeam(ITeamModel<DataObjects.Model.TeamAttributeModel, DataObjects.Model.SportsmanAttributeModel> team,
							 ref ITeamModel<DataObjects.Model.TeamAttributeModel, DataObjects.Model.SportsmanAttributeModel> original,
							 bool readOnly, Action<ITeamModel<DataObjects.Model.TeamAttributeModel, DataObjects.Model.SportsmanAttributeModel>> beginAssign = null,
							 ISportsmanModel<DataObjects.Model.SportsmanAttributeModel> sportsman = null)
		{
			beginAssign?.Invoke(team);
			var viewModel = new EditTeamViewModel { Team = team, ReadOnly = readOnly };
			ShowDialog(viewModel, original, "editTeamDialog");
			if (viewModel.IsModified)
				RaiseModified();
			return viewModel.IsModified;
		}

		#endregion

		#region Fights

		public override bool GetInvertColors()
		{
			return Attributes.InvertColors;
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
		#endregion
	}
}
