namespace GaldeDex.Activities.Attempt.ViewModel
{
    using System;
    using System.Windows.Input;
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel;
    using DevExpress.Mvvm;
    using GaldeDex.Resources;
    using GaldeDex.ViewModel;
    using DataObjects.Model;
    using Generic.Managers;
    using GaldeDex.Activities.Generic.ViewModel;
    using GaldeDex.Model;
    using GaldeDex.Windows;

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
            set { SetValue(value, () => Team, OnTeamChanged); }
        }

        public override void OnDestroy()
        {
            if (Team != null)
            {
                // Both handlers were attached to the same Team in OnTeamChanged, so both must be
                // detached here or the team keeps this dialog alive.
                Team.PropertyChanged -= Sportsman_PropertyChanged;
                Team.PropertyChanged -= Team_PropertyChanged;
            }

            base.OnDestroy();
        }

        /// <summary>
        /// Moves the two PropertyChanged subscriptions from the previous team to the new one; a
        /// null old or new team just skips that half.
        /// </summary>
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
            // Disciplines can only be picked for an editable entry whose team has a parent, since
            // the dialog reads the parent activity's discipline lists.
            return ReadOnly == false && Team != null && Team.Parent != null;
        }

        protected override void InternalInitialize()
        {
            SelectDisciplinesCommand = new DelegateCommand(SelectDisciplines, CanSelectDisciplines);

            // The title is captured once, after the base initialization has set it, so BuildTitle
            // can always rebuild from the unmodified text instead of stacking changes.
            OriginalTitle = Title;
            BuildTitle();
        }

        void SelectDisciplines()
        {
            var viewModel = new SelectDisciplineViewModel(null);
            // Each model discipline is wrapped as an attempt Discipline and pre-selected in the
            // dialog.
            Action<IDisciplineModel> createDiscipline = item =>
            {
                var discipline = GaldeDex.Model.Activities.Attempt.Discipline.Create(item, null);

                viewModel.SelectedItems.Add(discipline);
            };

            // An entry with a parent gets every discipline of the activity model, plus the
            // PoomsaeF and KyoruguF ones the team already has.
            if (Team.Parent != null)
            {
                ParentViewModel.Model.Disciplines.ForEach(createDiscipline);

                var selectedTeamDisciplines = Team.TeamDisciplines
                    .Where(td => td.Type == DisciplineType.PoomsaeF || td.Type == DisciplineType.KyoruguF)
                    .Where(td => ParentViewModel.Model.Disciplines.Any(d => d == null || d.Type == td.Type))
                    ;
                var selectedList = ParentViewModel.Disciplines.Where(d => d != null && selectedTeamDisciplines.Any(td => td.Type == d.Type)).ToList();
                viewModel.SelectedItems.AddRange(selectedList);

                // If PoomsaeF exists in both parent lists but is still not selected, the first
                // selectable PoomsaeF is added; First throws when none is selectable.
                if (viewModel.SelectedItems.All(d => d.Type != DisciplineType.PoomsaeF) &&
                    ParentViewModel.Disciplines.Any(d => d.Type == DisciplineType.PoomsaeF) &&
                    ParentViewModel.Model.Disciplines.Any(d => d.Type == DisciplineType.PoomsaeF))
                {
                    var item = viewModel.SelectableItems.Select(sd => sd.Value).First(selectedItem => selectedItem.Type == DisciplineType.PoomsaeF);
                    createDiscipline(item);
                }

                // KyoruguF is only forced in when the team itself already lists a KyoruguF
                // discipline.
                if (ParentViewModel.Disciplines.Any(d => d.Type == DisciplineType.KyoruguF) &&
                    viewModel.SelectedItems.All(d => d.Type != DisciplineType.KyoruguF) &&
                    ParentViewModel.Model.Disciplines.Any(d => d.Type == DisciplineType.KyoruguF) &&
                    Team.TeamDisciplines.Any(td => td.Type == DisciplineType.KyoruguF))
                {
                    var item = viewModel.SelectableItems.Select(sd => sd.Value).First(selectedItem => selectedItem.Type == DisciplineType.KyoruguF);
                    createDiscipline(item);
                }
            }
            else
            {
                // Without a parent, the five discipline types are offered in this fixed order; a
                // type missing from the parent list adds a null entry.
                var selectableItem = ParentViewModel.Disciplines.FirstOrDefault(sd => sd.Type == DisciplineType.PoomsaeF);
                viewModel.SelectableItems.Add(selectableItem);
                var selectableItem2 = ParentViewModel.Disciplines.FirstOrDefault(sd => sd.Type == DisciplineType.KyoruguF);
                viewModel.SelectableItems.Add(selectableItem2);
                var selectableItem3 = ParentViewModel.Disciplines.FirstOrDefault(sd => sd.Type == DisciplineType.Freestyle);
                viewModel.SelectableItems.Add(selectableItem3);

                var selectableItem4 = ParentViewModel.Disciplines.FirstOrDefault(sd => sd.Type == DisciplineType.PoomsaeR);
                viewModel.SelectableItems.Add(selectableItem4);
                var selectableItem5 = ParentViewModel.Disciplines.FirstOrDefault(sd => sd.Type == DisciplineType.PoomsaeM);
                viewModel.SelectableItems.Add(selectableItem5);

                // Only team disciplines whose type the activity model has, or any when the model
                // list holds a null, are preselected, each mapped to the parent's matching
                // discipline.
                var selectedList = Team.TeamDisciplines.Where(td => ParentViewModel.Model.Disciplines.Any(d => d == null || d.Type == td.Type))
                    .Select(td => ParentViewModel.Disciplines.FirstOrDefault(d => d != null && d.Type == td.Type)).Where(d => d != null);
                viewModel.SelectedItems.AddRange(selectedList);
            }

            var dialog = new SelectDisciplineDialog(viewModel);
            dialog.Run(this);
        }
    }
}
