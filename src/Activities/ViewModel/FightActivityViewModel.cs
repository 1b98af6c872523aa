using System;
using System.Linq;
using System.Xml;
using GaldeDex.Activities.Fight.Model;
using GaldeDex.Activities.Fight.ViewModel;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Activities.Generic.ViewModel;
using GaldeDex.DataObjects.Model;
using GaldeDex.Helpers;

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

		public bool IsTeamFight
		{
			get { return Activity != null && Activity.IsTeam; }
		}

		#endregion

		#region Actions

		#region EditTeam

		/// <summary>
		/// Shows the entry's copy in the sportsman dialog, on the sportsman given or else the
		/// entry's first; Apply writes it back to the original and marks the activity changed.
		/// </summary>
		public bool EditTeam(ITeamModel<DataObjects.Model.TeamAttributeModel, DataObjects.Model.SportsmanAttributeModel> team,
							 ref ITeamModel<DataObjects.Model.TeamAttributeModel, DataObjects.Model.SportsmanAttributeModel> original,
							 bool readOnly, Action<ITeamModel<DataObjects.Model.TeamAttributeModel, DataObjects.Model.SportsmanAttributeModel>> beginAssign = null,
							 ISportsmanModel<DataObjects.Model.SportsmanAttributeModel> sportsman = null)
		{
			beginAssign?.Invoke(team);
			var viewModel = new EditSportsmanViewModel { Model = sportsman, Team = team, ReadOnly = readOnly };
			ShowDialog(viewModel, original, "editSportsmanDialog");
			if (viewModel.IsModified)
				RaiseModified();
			return !readOnly;
		}

		#endregion

		#region Fights

		public override bool GetInvertColors()
		{
			return Attributes.InvertColors;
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

		#endregion
	}
}
