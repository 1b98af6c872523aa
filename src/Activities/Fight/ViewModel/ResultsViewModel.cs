namespace GaldeDex.Activities.Fight.ViewModel
{
    using DevExpress.Mvvm;

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Input;

    using GaldeDex.Activities.Generic.Model;
    using GaldeDex.Activities.Generic.MVVM;
    using GaldeDex.Activities.Generic.ViewModel;
    using GaldeDex.Activities.ViewModel;
    using GaldeDex.Data;
    using GaldeDex.DataObjects;
    using GaldeDex.DataObjects.Model;
    using GaldeDex.Model;
    using GaldeDex.MVVM;

    public sealed class ResultsViewModel : SubDocumentViewModel, ISubDocumentViewModel<FightActivityViewModel>, IResultsViewModel, IDisciplineViewModel
    {
        #region Data

        private State _state;

        #endregion

        #region Constructors

        public ResultsViewModel()
        {
            Init();
        }

        private void Init()
        {
            InternalInitializeCommands();
            InternalInitializeResults();

            // Starting state is "all" for every filter, so on first activation nothing is
            // excluded.
            _state = new State();
        }

        #endregion

        #region Properties

        public ICommand ClickAgeCommand { get; set; }

        public ICommand ClickSexCommand { get; set; }

        public ICommand ClickSportDisciplineCommand { get; set; }

        public ICommand MouseDoubleClickCommand { get; set; }

        #endregion

        #region Public Interfaces

        #region IResultsViewModel

        public IAgeModel ActiveAgeItemModel
        {
            get => GetProperty(() => ActiveAgeItemModel);
            set => SetProperty(() => ActiveAgeItemModel, value, OnActiveAgeItemModelChanged);
        }

        public IDisciplineModel ActiveSportDisciplineItem
        {
            get => GetProperty(() => ActiveSportDisciplineItem);
            set => SetProperty(() => ActiveSportDisciplineItem, value, OnActiveSportDisciplineItemChanged);
        }

        public ObservableCollection<ICommandItemModel> CommandResults
        {
            get => GetProperty(() => CommandResults);
            set => SetProperty(() => CommandResults, value);
        }

        public IAgeModel GroupAgeItem
        {
            get => GetProperty(() => GroupAgeItem);
            set => SetProperty(() => GroupAgeItem, value, OnGroupAgeItemChanged);
        }

        public ISexModel GroupSexItem
        {
            get => GetProperty(() => GroupSexItem);
            set => SetProperty(() => GroupSexItem, value, OnGroupSexItemChanged);
        }

        public FightActivityViewModel ParentViewModel => ParentUntil<FightActivityViewModel>();

        public ObservableCollection<IRankModel> Results
        {
            get => GetProperty(() => Results);
            set => SetProperty(() => Results, value);
        }

        public int SelectedIndex
        {
            get => GetProperty(() => SelectedIndex);
            set => SetProperty(() => SelectedIndex, value);
        }

        #endregion

        #endregion

        #region Events

        /// <summary>
        /// The entrant of the row is shown in the sportsman dialog.
        /// </summary>
        private void MouseDoubleClick(object row)
        {
            if (row is IRankModel rank && rank.TeamModel is ITeamModel<TeamAttributeModel, SportsmanAttributeModel> team)
                ParentViewModel.EditTeam(team, ref team, true);
        }

        #endregion

        #region Overrides

        public override void OnActivate()
        {
            RestoreState();
        }

        /// <summary>
        /// Changing the active age clears the group filters and rebuilds the ranking.
        /// </summary>
        private void OnActiveAgeItemModelChanged(IAgeModel oldAgeItemModel)
        {
            ResetActiveGroup();

            RefreshResults();
        }

        private void OnActiveSportDisciplineItemChanged(IDisciplineModel oldActiveSportDisciplineItem)
        {
            ResetActiveGroup();

            RefreshResults();
        }

        public override void OnDestroy()
        {
            SaveState();
        }

        /// <summary>
        /// A group change only narrows results.
        /// </summary>
        private void OnGroupAgeItemChanged(IAgeModel oldGroupAgeItem)
        {
            RefreshResults();
        }

        private void OnGroupSexItemChanged(ISexModel oldGroupSexItem)
        {
            RefreshResults();
        }

        public override void ClearCollections()
        {
            Results?.Clear();
            CommandResults?.Clear();
        }

        private void ClickAge(IAgeModel item)
        {
            ActiveAgeItemModel = item;
        }

        private void ClickSex(ISexModel item)
        {
            GroupSexItem = item;
        }

        private void ClickSportDiscipline(IDisciplineModel item)
        {
            ActiveSportDisciplineItem = item;
        }

        /// <summary>
        /// The grouping code depends only on whether the parent runs team fights.
        /// </summary>
        internal string GetGroupingBy()
        {
            return ParentViewModel.IsTeamFight? "TN": "PC";
        }

        protected override void InternalInitialize()
        {
        }

        /// <summary>
        /// Collections are cleared before rebuilding.
        /// </summary>
        public override void Refresh()
        {
            ClearCollections();

            RefreshResults();
        }

        /// <summary>
        /// The places and points the fights gave the entrants of the disciplines that pass the
        /// filters, by discipline and place, and the points of each region by sex.
        /// </summary>
        private void RefreshResults()
        {
            if (Results == null)
                InternalInitializeResults();

            ClearCollections();

            var parent = ParentViewModel;
            if (parent == null)
                return;

            // A null filter lets every discipline through.
            var ranks = (from t in parent.Teams
                         from td in t.TeamDisciplines
                         let d = td.Discipline
                         where td.PlaceFrom > 0 && d != null
                         where ActiveSportDisciplineItem == null || d == ActiveSportDisciplineItem
                         where GroupSexItem == null || d.Sex == GroupSexItem.Id
                         where ActiveAgeItemModel == null || d.AgeModel == ActiveAgeItemModel
                         where GroupAgeItem == null || d.AgeModel == GroupAgeItem
                         orderby d.Title, td.PlaceFrom
                         select new RankModel { Discipline = d, TeamModel = t, PlaceFrom = td.PlaceFrom, PlaceTo = td.PlaceTo, Points = (int)td.Points }).ToList();

            ranks.ForEach(r =>
            {
                r.Num = Results.Count + 1;
                Results.Add(r);
            });

            foreach (var command in ranks.GroupBy(r => ((ITeamModel<TeamAttributeModel, SportsmanAttributeModel>)r.TeamModel).Sportsmans.Select(sp => sp.Region).FirstOrDefault()).OrderByDescending(g => g.Sum(r => r.Points)))
            {
                CommandResults.Add(new CommandItemModel
                {
                    Num = CommandResults.Count + 1,
                    Title = command.Key,
                    PointsAll = command.Sum(r => r.Points),
                    PointsM = command.Where(r => r.Discipline.Sex == Data.SexConvert.Man).Sum(r => r.Points),
                    PointsF = command.Where(r => r.Discipline.Sex == Data.SexConvert.Woman).Sum(r => r.Points)
                });
            }
        }

        /// <summary>
        /// The group filters return to all ages and all sexes.
        /// </summary>
        private void ResetActiveGroup()
        {
            GroupAgeItem = null;
            GroupSexItem = null;
        }

        private void RestoreState()
        {
            ActiveSportDisciplineItem = _state.SportDisciplineItemModel;

            GroupSexItem = _state.GroupSexItem;
            GroupAgeItem = _state.GroupAgeItem;
            ActiveAgeItemModel = _state.AgeItemModel;

            SelectedIndex = _state.SelectedIndex;

            RefreshResults();
        }

        /// <summary>
        /// Only the discipline is written back. Age, sex, group age and selected index keep the
        /// values set in Init.
        /// </summary>
        private void SaveState()
        {
            _state.SportDisciplineItemModel = ActiveSportDisciplineItem;
        }

        #endregion

        #region Hidden Members

        private void InternalInitializeCommands()
        {
            ClickAgeCommand = new DelegateCommand<IAgeModel>(ClickAge);
            ClickSexCommand = new DelegateCommand<ISexModel>(ClickSex);
            ClickSportDisciplineCommand = new DelegateCommand<IDisciplineModel>(ClickSportDiscipline);
            MouseDoubleClickCommand = new DelegateCommand<object>(MouseDoubleClick);
        }

        private void InternalInitializeResults()
        {
            Results = new ObservableCollection<IRankModel>();
            CommandResults = new ObservableCollection<ICommandItemModel>();
        }

        #region Internals

        /// <summary>
        /// This holds the filter choices between closing and reopening the tab.
        /// </summary>
        private class State
        {
            internal IAgeModel AgeItemModel;

            internal IDisciplineModel SportDisciplineItemModel;

            internal ISexModel GroupSexItem;

            internal IAgeModel GroupAgeItem;

            internal int SelectedIndex;
        }

        #endregion

        #endregion
    }
}
