using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using System;
using System.Collections.Generic;
using System.Linq;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Activities.Generic.ViewModel;
using GaldeDex.Data;
using GaldeDex.DataObjects.Logic;
using GaldeDex.DataObjects.Model;
using GaldeDex.Helpers;
using GaldeDex.Model;
using GaldeDex.Properties;
using GaldeDex.ViewModel;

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
		}

		#endregion

		#region CompetitionViewModel

		public ISubDocumentViewModel CompetitionViewModel { get; set; }

		public ISubDocumentViewModel SportsmansViewModel { get; set; }

		public ISubDocumentViewModel SortitionViewModel { get; set; }

		public ISubDocumentViewModel AttemptsViewModel { get; set; }

		public ISubDocumentViewModel ResultsViewModel { get; set; }

		#endregion

		#region Attributes

		public CompetitionAttributeModel Attributes { get; set; }

		private static readonly string AttributesPropertyNameInternal =
			ExpressionUtils.GetPropertyName<AttemptActivityViewModel>(vm => vm.Attributes);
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
		/// Export and import are allowed when the base checks pass.
		/// </summary>
		protected override bool CanExportDataSite()
		{
			return base.CanExportDataSite();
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
			return base.CanImportFile();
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
			ControlsContainerService.EditGridGroup(this.GetParentViewModel<TeamsViewModel>());

			var originalTeam = original;
			// Captured as a local because a ref parameter cannot be used inside a lambda; the edit
			// is copied onto the original only when the dialog reports it done.
			Action<ITeamModel<DataObjects.Model.TeamAttributeModel, DataObjects.Model.SportsmanAttributeModel>> editedAction = editedTeam =>
														{
															originalTeam.Assign(editedTeam);
															originalTeam.Id = editedTeam.Id;
															Modified = true;
														};
			// The returned value comes from the edit dialog itself.
			return team.BeginShowEdit(this, beginAssign, editedAction, readOnly, project: Project);
		}
		#endregion

		#region OnChanged

		protected override string GetGroupingBy()
		{
			var vm = this.GetParentViewModel<CompetitionViewModel>();
			return vm == null ? null : vm.Location;
		}
		#endregion

		#region Refresh

		protected override void OnRefresh()
		{
			if (Source == null)
				Source = new List<ITeamModel<DataObjects.Model.TeamAttributeModel, DataObjects.Model.SportsmanAttributeModel>>();

			var refreshTimeStart = DateTime.Now;

			var competition = (!Id.HasValue) ? null : 
					Project.Competitions.FirstOrDefault(item => item.Id == Id.Value);
			var groupByItem = GetGroupingBy();
			var teamId = !this.Id.HasValue ? default(long?) : 
				Project.Competitions.FirstOrDefault(c => c.Id == Id.Value).AsNotNull(c => c.TeamId);

			if (competition != null)
			{
				if (Sport != competition.Sport)
				{
					Sport = competition.Sport;
				}
				// A team is kept when it matches the competition's team id (if set) and either the
				// competition has no team id and the team passes the location filter, or the team
				// id equals this view model's Id. The location test reads only the first
				// sportsman, so teams with no sportsmen pass only when no grouping is set.
				var teams = (from t in competition.Teams
							 where ((!teamId.HasValue) || (t.Id == teamId.Value)) &&
							 (((!competition.TeamId.HasValue) && ((string.IsNullOrWhiteSpace(groupByItem)) || 
							 ((t.Sportsmen.Count > 0) && 
							 (((DataObjects.Model.SportsmanAttributeModel)t.Sportsmen[0].Attributes).Location == groupByItem)))) || (t.Id == Id))
							 select t).ToList();

				// Teams that no longer pass the filter are dropped, while teams already present
				// keep their place so the list is not rebuilt on every refresh.
				Source.RemoveAll(item => !teams.Contains(item));
				foreach (var team in teams)
				{
					// Handlers are attached on every refresh, including for teams already in
					// Source.
					competition.AddTeamChangedHandlers(team,
													   delegate { ShowAttempts(); },
													   delegate { ShowTeams(); },
													   delegate { Modified = true; });
					if (Source.Contains(team))
						continue;
					Source.Add(team);
				}
				// A team left with no sportsmen is given the sportsmen of a freshly created team,
				// so editors always have at least the default roster.
				foreach (var item in Source)
				{
					if (!item.Sportsmen.IsNullOrEmpty())
						continue;
					
					var newTeam = Project.CreateTeam();
					item.Sportsmen.AddRange(newTeam.Sportsmen);
				}
			}

			Success = (Source.Count > 0);

			Sort();

			// Runs only when no team was loaded, and may replace Source through the ref argument.
			if(!Success)
				Sportsman.CheckSportAssignedToLicenses(ref Source, Project);

			var refreshTime = DateTime.Now - refreshTimeStart;

			// Slow refreshes over 10 seconds are logged with the team filter id, row count and
			// elapsed time.
			if (refreshTime.TotalSeconds > 10)
			{
				Logger.Log(" Activity Refresh is more than 10 seconds. id = {0}, rows = {1}, time = {2}", teamId, Source.Count, refreshTime);
			}

			// Selects the first row after sorting, or clears the selection when the list is empty.
			if (Source != null && Source.Count > 0)
				SelectedRow = Source[0];
			else
				SelectedRow = null;

		}

		#endregion

		#region Error

		internal void OnSoritionErrors(IList<IDisciplineModel> errorItems)
		{
			var errorsViewModel = new GaldeDex.ViewModel.ErrorsViewModel();
			foreach (var item in errorItems)
			{
				errorsViewModel.ErrorMessages += Environment.NewLine + item;
			}

			ShowDialog(
				dialogViewModel:
					new ErrorActivityViewModel()
						{
							CompetitionActivityViewModel = this,
							Header = Messages.SortitionErrors,
							ErrorsViewModel = errorsViewModel,
							ErrorMessage = Messages.EditSortitionOrSortitionSettingsIsNeeded,
							EditSortitionEnabled = false
						});
		}

		#endregion

		#region Save

		protected override void OnSave()
		{
			// Saving marks every loaded team ready.
			Source.ForEach(team => team.TeamAttr.IsReady = true);
		}
		#endregion

		#region ShowTeams

		protected override void ShowTeams()
		{
			EditDocument(type: typeof(CompetitionActivityViewModel).FullName, id: Id,
				param: this.GetParentViewModel<CompetitionViewModel>().AsNotNull(vm => vm.Id));
		}

		#endregion

		#endregion
	}
}
