/*
 * A dialog view model for choosing which of an activity's disciplines a team is entered in and
 * saving that choice. InternalInitialize builds the selection command and records the title.
 * SelectDisciplines opens a picker that is loaded from the parent activity, and the picker calls
 * back into SetDisciplines, which brings the team's entries in line with the choice and marks the
 * dialog modified. Apply then writes those entries to the TeamDiscipline table and clears the
 * flag. Assigning Team moves the change handlers from the old team to the new one.
 */
namespace GaldeDex.Activities.Attempt.ViewModel
{
    using System;
    using System.Windows.Input;
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel;
    using DevExpress.Mvvm;
    using GaldeDex.ViewModel;
    using DataObjects.Model;
    using GaldeDex.Activities.Generic.MVVM;
    using GaldeDex.Activities.Generic.ViewModel;
    using GaldeDex.Model;
    using GaldeDex.Data;
    using GaldeDex.Helpers;

    public class EditSportsmanViewModel : EditDialogViewModel
    {
        public EditSportsmanViewModel()
        {
            Init();
        }

        void Init()
        {
        }

        public ICommand SelectDisciplinesCommand { get; set; }

        /// <summary>
        /// Captured once at initialization so BuildTitle always starts from the untouched title
        /// rather than from one it has already built.
        /// </summary>
        string OriginalTitle { get; set; }

        public SingleActivityViewModel ParentViewModel => ParentUntil<SingleActivityViewModel>();

        public bool ReadOnly
        {
            get { return GetValue(() => ReadOnly); }
            set { SetValue(value, () => ReadOnly); }
        }

        public ITeamModel<TeamAttributeModel, SportsmanAttributeModel> Team
        {
            get { return GetValue(() => Team); }
            // OnTeamChanged receives the previous team so its handlers can be detached before the
            // new team's are attached.
            set { SetValue(value, () => Team, OnTeamChanged); }
        }

        public override void OnDestroy()
        {
            // Unhooking here keeps the team's PropertyChanged event from holding a reference to
            // this dialog after it is destroyed.
            if (Team != null)
            {
                Team.PropertyChanged -= Sportsman_PropertyChanged;
                Team.PropertyChanged -= Team_PropertyChanged;
            }

            base.OnDestroy();
        }

        void OnTeamChanged(ITeamModel<TeamAttributeModel, SportsmanAttributeModel> oldTeam)
        {
            if (oldTeam != null)
            {
                oldTeam.PropertyChanged -= Sportsman_PropertyChanged;
                oldTeam.PropertyChanged -= Team_PropertyChanged;
            }

            if (Team != null)
            {
                Team.PropertyChanged += Sportsman_PropertyChanged;
                Team.PropertyChanged += Team_PropertyChanged;
            }
        }

        void Sportsman_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        void Team_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        void BuildTitle()
        {
            Title = OriginalTitle;
        }

        protected override bool CanApply()
        {
            return true;
        }

        bool CanSelectDisciplines()
        {
            // Disciplines can only be picked for an editable entry in an activity, since the dialog
            // reads the parent activity's discipline lists.
            return ReadOnly == false && Team != null && ParentViewModel != null;
        }

        protected override void InternalInitialize()
        {
            // The command is enabled only while CanSelectDisciplines holds.
            SelectDisciplinesCommand = new DelegateCommand(SelectDisciplines, CanSelectDisciplines);

            // Title is read here, so it must already be set when InternalInitialize runs.
            OriginalTitle = Title;
            BuildTitle();
        }

        void SelectDisciplines()
        {
            // SetDisciplines is handed over as the callback the picker invokes with the chosen
            // list.
            var viewModel = new SelectDisciplineViewModel(SetDisciplines);
            // The activity's disciplines are offered; the ones the team is entered in are
            // pre-selected.
            viewModel.SelectableItems.AddRange(ParentViewModel.SportDisciplineItems);
            viewModel.SelectedItems.AddRange(ParentViewModel.SportDisciplineItems
                .Where(d => Team.TeamDisciplines.Any(td => td.DisciplineId == d.Id)));

            // The picker gets this view model as its parent before it is shown through the window
            // service registered under that key.
            GaldeDex.MVVM.ViewModelExtensions.SetParentViewModel(viewModel, this);
            GetService<IWindowService>("selectDisciplineDialog").Show(viewModel);
        }

        /// <summary>
        /// The team keeps its entries in the picked disciplines, leaves the others and gets a new
        /// entry in each picked one it was not in.
        /// </summary>
        internal void SetDisciplines(IList<IDisciplineModel> disciplines)
        {
            // ToList snapshots the entries to drop, because removing from TeamDisciplines while
            // enumerating it would fail. Example: entries {1, 2} and picked {2, 3} remove 1, keep
            // 2, then add 3.
            Team.TeamDisciplines.Where(td => disciplines.All(d => d.Id != td.DisciplineId)).ToList()
                .ForEach(td => Team.TeamDisciplines.Remove(td));
            foreach (var discipline in disciplines.Where(d => Team.TeamDisciplines.All(td => td.DisciplineId != d.Id)))
                Team.TeamDisciplines.Add(new TeamDisciplineModel { TeamId = Team.Id, DisciplineId = discipline.Id, Discipline = discipline, TeamModel = Team });
            // Set even when the picked set matches the current one.
            IsModified = true;
        }

        /// <summary>
        /// The team's entries are written to the competition database: changed ones updated, new
        /// ones inserted, dropped ones deleted.
        /// </summary>
        protected override void Apply()
        {
            // The parent's document must implement IDBProvider, otherwise the cast throws.
            var db = ((IDBProvider)ParentViewModel.Document).DB;
            // Only this team's rows are loaded, so the comparison with its entries cannot touch
            // other teams' rows.
            using (var table = db.Select("SELECT * FROM [TeamDiscipline] WHERE [team_id] = @team_id", new System.Data.SQLite.SQLiteParameter("@team_id", Team.Id)))
            {
                table.TableName = "TeamDiscipline";
                // Rows and entries are matched on the "id" column, and the identity selector
                // passes the entries through unchanged.
                AssignUtils.Assign(db, "id", table, Team.TeamDisciplines, tds => tds);
            }
            // Cleared only after the write returns, so a failed write leaves the dialog marked
            // modified.
            IsModified = false;
        }
    }
}
