/*
 * Drives a fight activity's results tab. It builds two tables from the parent
 * FightActivityViewModel's teams: a flat ranking of placed team disciplines and a per-team points
 * table. Both are filtered by the selected discipline, sex and age. The constructor creates the
 * command objects and empty collections. InternalInitialize then wraps the parent's age, sex and
 * discipline collections in filtered views and loads command options from the parent's regions.
 * Changing an active selection resets the group filters, re-filters the views and rebuilds
 * results, while a group change only rebuilds results. OnActivate restores selections from a
 * private State object, and OnDestroy writes the active discipline back into it.
 */
namespace GaldeDex.Activities.Fight.ViewModel
{
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.Native;

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Data;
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

        private IAgeModel _allAges;
        /// <summary>
        /// Holds selections between OnDestroy and the next OnActivate; it lives as long as this
        /// view model does.
        /// </summary>
        private State _state;

        private IDeferrable _refreshResults;
        private IDeferrable _refreshCommandResults;

        #endregion

        #region Constructors

        public ResultsViewModel()
        {
            Init();
        }

        private void Init()
        {
            InternalInitializeCommands();
            // The empty collections are made here so LoadCommands, which runs later from
            // InternalInitialize, has Commands and CommandItems to fill.
            InternalInitializeResults();

            // The initial group age is _allAges, the same value ResetActiveGroup goes back to, and
            // the selected row starts at index 0.
            _state = new State
            {
                GroupAgeItem = _allAges,
                SelectedIndex = 0
            };
        }

        #endregion

        #region Properties

        /// <summary>
        /// The constructor does not set this one; RestoreState creates it on every activation, with
        /// CanClickAge rejecting null ages.
        /// </summary>
        public ICommand ClickAgeCommand { get; set; }

        public ICommand ClickSexCommand { get; set; }

        public ICommand ClickSportDisciplineCommand { get; set; }

        public ICommand MouseDoubleClickCommand { get; set; }

        #endregion

        #region Public Interfaces

        #region IResultsViewModel

        /// <summary>
        /// The active age, command and discipline share one change path: DevExpress SetProperty
        /// calls the callback only when the value changes, and each callback resets the group
        /// filters, re-filters the views and rebuilds results.
        /// </summary>
        public IAgeModel ActiveAgeItemModel
        {
            get => GetProperty(() => ActiveAgeItemModel);
            set => SetProperty(() => ActiveAgeItemModel, value, OnActiveAgeItemModelChanged);
        }

        public OptionModel<string> ActiveCommand
        {
            get => GetProperty(() => ActiveCommand);
            set => SetProperty(() => ActiveCommand, value, OnActiveCommandChanged);
        }

        private AnyBindingProxy<string> ActiveCommandProxy
        {
            get => GetProperty(() => ActiveCommandProxy);
            set => SetProperty(() => ActiveCommandProxy, value);
        }

        public IDisciplineModel ActiveSportDisciplineItem
        {
            get => GetProperty(() => ActiveSportDisciplineItem);
            set => SetProperty(() => ActiveSportDisciplineItem, value, OnActiveSportDisciplineItemChanged);
        }

        public ObservableCollection<IAgeModel> AgeItems
        {
            get => GetProperty(() => AgeItems);
            set => SetProperty(() => AgeItems, value);
        }

        public ListCollectionView AgeItemsView
        {
            get => GetProperty(() => AgeItemsView);
            set => SetProperty(() => AgeItemsView, value);
        }

        public ObservableCollection<IMenuItem> CommandItems
        {
            get => GetProperty(() => CommandItems);
            set => SetProperty(() => CommandItems, value);
        }

        public ObservableCollection<ICommandItemModel> CommandResults
        {
            get => GetProperty(() => CommandResults);
            set => SetProperty(() => CommandResults, value);
        }

        public ListCollectionView CommandResultsView
        {
            get => GetProperty(() => CommandResultsView);
            set => SetProperty(() => CommandResultsView, value);
        }

        public ObservableCollection<OptionModel<string>> Commands
        {
            get => GetProperty(() => Commands);
            set => SetProperty(() => Commands, value);
        }

        /// <summary>
        /// The group filters differ from the active selections: their handlers only rebuild results
        /// and leave the sex and discipline views as they are.
        /// </summary>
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

        public bool IsVisibleF
        {
            get => GetProperty(() => IsVisibleF);
            set => SetProperty(() => IsVisibleF, value);
        }

        public bool IsVisibleM
        {
            get => GetProperty(() => IsVisibleM);
            set => SetProperty(() => IsVisibleM, value);
        }

        /// <summary>
        /// Evaluated on every read; RefreshResults copies it into a local and returns early when it
        /// is null.
        /// </summary>
        public FightActivityViewModel ParentViewModel => ParentUntil<FightActivityViewModel>();

        public ObservableCollection<IRankModel> Results
        {
            get => GetProperty(() => Results);
            set => SetProperty(() => Results, value);
        }

        public ListCollectionView ResultsView
        {
            get => GetProperty(() => ResultsView);
            set => SetProperty(() => ResultsView, value);
        }

        public int SelectedIndex
        {
            get => GetProperty(() => SelectedIndex);
            set => SetProperty(() => SelectedIndex, value);
        }

        public ObservableCollection<ISexModel> SexItems
        {
            get => GetProperty(() => SexItems);
            set => SetProperty(() => SexItems, value);
        }

        public ListCollectionView SexItemsViewM
        {
            get => GetProperty(() => SexItemsViewM);
            set => SetProperty(() => SexItemsViewM, value);
        }

        public ListCollectionView SexItemsViewF
        {
            get => GetProperty(() => SexItemsViewF);
            set => SetProperty(() => SexItemsViewF, value);
        }

        public ObservableCollection<IDisciplineModel> SportDisciplineItems
        {
            get => GetProperty(() => SportDisciplineItems);
            set => SetProperty(() => SportDisciplineItems, value);
        }

        public ListCollectionView SportDisciplineItemsViewM
        {
            get => GetProperty(() => SportDisciplineItemsViewM);
            set => SetProperty(() => SportDisciplineItemsViewM, value);
        }

        public ListCollectionView SportDisciplineItemsViewF
        {
            get => GetProperty(() => SportDisciplineItemsViewF);
            set => SetProperty(() => SportDisciplineItemsViewF, value);
        }

        #endregion

        #endregion

        #region Events

        private void ActiveCommandProxy_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is AnyBindingProxy<string> s)
            {
                // Maps the proxy's string back to the command with the same Value; the result is
                // null when nothing matches or Commands is null, and that null still goes through
                // the ActiveCommand setter.
                ActiveCommand = Commands?.FirstOrDefault(c => c.Value == s.Data);
            }
        }

        /// <summary>
        /// The entrant of the row is shown in the sportsman dialog.
        /// </summary>
        private void MouseDoubleClick(object row)
        {
            // Rows that are not ranks, or whose team is not this exact team model type, are
            // ignored; the team goes to the parent by reference together with a true flag.
            if (row is IRankModel rank && rank.TeamModel is ITeamModel<TeamAttributeModel, SportsmanAttributeModel> team)
                ParentViewModel.EditTeam(team, ref team, true);
        }

        #endregion

        #region Overrides

        public override void OnActivate()
        {
            RestoreState();
        }

        private void OnActiveAgeItemModelChanged(IAgeModel oldAgeItemModel)
        {
            // Each group reset that actually changes a value fires its own handler, which rebuilds
            // results too, so one selection change can run RefreshResults up to three times.
            ResetActiveGroup();

            RefreshSexItems();
            RefreshDisciplineItems();

            RefreshResults();
        }

        private void OnActiveCommandChanged(OptionModel<string> oldActiveCommand)
        {
            ResetActiveGroup();

            RefreshSexItems();
            RefreshDisciplineItems();

            RefreshResults();
        }

        private void OnActiveSportDisciplineItemChanged(IDisciplineModel oldActiveSportDisciplineItem)
        {
            ResetActiveGroup();

            RefreshSexItems();
            RefreshDisciplineItems();

            RefreshResults();
        }

        public override void OnDestroy()
        {
            SaveState();
        }

        /// <summary>
        /// Predicates for the WPF collection views; a view re-applies its predicate to the whole
        /// list when its Refresh is called, which is what RefreshSexItems and
        /// RefreshDisciplineItems do.
        /// </summary>
        private bool OnFilterAgeItems(object obj) => IsActiveAge(obj as IAgeModel);

        private bool OnFilterSexItemsM(object obj) => IsMaleSex(obj as ISexModel);

        private bool OnFilterSexItemsF(object obj) => IsFemaleSex(obj as ISexModel);

        private bool OnFilterSportDisciplineItemsM(object obj) => IsMaleDiscipline(obj as IDisciplineModel);

        private bool OnFilterSportDisciplineItemsF(object obj) => IsFemaleDiscipline(obj as IDisciplineModel);

        private void OnGroupAgeItemChanged(IAgeModel oldGroupAgeItem)
        {
            RefreshResults();
        }

        private void OnGroupSexItemChanged(ISexModel oldGroupSexItem)
        {
            RefreshResults();
        }

        /// <summary>
        /// Only the two result tables are emptied; Commands, CommandItems and the source
        /// collections behind the views keep their contents.
        /// </summary>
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

        internal string GetGroupingBy()
        {
            // Returns one of two fixed codes, chosen by whether the parent activity is a team
            // fight.
            return ParentViewModel.IsTeamFight? "TN": "PC";
        }

        protected override void InternalInitialize()
        {
            // The activity's ages, sexes and disciplines, with the views the tab shows of them.
            InternalInitializeAges();
            // InternalInitializeAges and InternalInitializeSex read ParentViewModel without a null
            // check, so the parent must be set by now; the refresh calls then re-filter the views
            // just built.
            InternalInitializeSex();
            RefreshSexItems();
            RefreshDisciplineItems();
        }

        /// <summary>
        /// Collections are cleared before rebuilding.
        /// </summary>
        public override void Refresh()
        {
            // An exception from the rebuild is logged through LogService, when one is set, and not
            // rethrown, so the tab can be left with partly filled or empty tables.
            try
            {
                ClearCollections();

                RefreshSexItems();
                RefreshDisciplineItems();
                RefreshResults();
            }
            catch (Exception ex)
            {
                LogService?.Error(ex);
            }
        }

        private void RefreshDisciplineItems()
        {
            SportDisciplineItemsViewM?.Refresh();
            SportDisciplineItemsViewF?.Refresh();
        }

        private void RefreshResults()
        {
            // When Results is missing, all four collections are recreated, which also replaces
            // Commands and CommandItems with empty ones.
            if (Results == null)
                InternalInitializeResults();

            // The tables are cleared before the parent check, so with no parent the tab shows
            // empty results.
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

            // Only team disciplines with PlaceFrom above zero and a discipline set are kept, and
            // when both age filters are set a discipline must equal both. Rows are ordered by
            // discipline title, then place, and Num is the 1-based position in that order: three
            // kept rows get 1, 2 and 3, because Results was just cleared.
            ranks.ForEach(r =>
            {
                r.Num = Results.Count + 1;
                Results.Add(r);
            });

            // Teams are ranked by their summed points, highest first. OrderByDescending is stable,
            // so tied teams keep the order in which they first appear in the ranking. Example:
            // team A has a 5-point men's row and a 3-point women's row, and team B has one
            // 10-point row. B becomes Num 1 with 10 points, then A becomes Num 2 with PointsAll 8,
            // PointsM 5 and PointsF 3. Rows of any other sex value count only toward PointsAll.
            foreach (var command in ranks.GroupBy(r => r.TeamModel).OrderByDescending(g => g.Sum(r => r.Points)))
            {
                CommandResults.Add(new CommandItemModel
                {
                    Num = CommandResults.Count + 1,
                    Title = command.Key.Name,
                    PointsAll = command.Sum(r => r.Points),
                    PointsM = command.Where(r => r.Discipline.Sex == Data.SexConvert.Man).Sum(r => r.Points),
                    PointsF = command.Where(r => r.Discipline.Sex == Data.SexConvert.Woman).Sum(r => r.Points)
                });
            }
        }

        private void RefreshSexItems()
        {
            SexItemsViewM?.Refresh();
            SexItemsViewF?.Refresh();
        }

        private void ResetActiveGroup()
        {
            // A new active selection starts with the group age back at _allAges and the group sex
            // cleared, so no group filter carries over from the previous selection.
            if (GroupAgeItem != _allAges)
                GroupAgeItem = _allAges;

            if (GroupSexItem != null)
                GroupSexItem = null;
        }

        private void RestoreState()
        {
            ClickAgeCommand = new DelegateCommand<IAgeModel>(a => ClickAge(a), CanClickAge);

            // The earlier command is kept when one with the same Value still exists; otherwise the
            // first is taken. Commands must hold at least one entry here, because c.Value is read
            // without a check.
            var c = Commands.FirstOrDefault(f => f.Value == ActiveCommand?.Value)
                    ?? Commands.FirstOrDefault();

            // If this changes ActiveCommand, its handler resets the groups and rebuilds results
            // before the rest of the state is restored.
            ActiveCommand = c;
            ActiveCommandProxy = new AnyBindingProxy<string> { Data = c.Value };

            // The discipline is restored before the group items, so the reset that its change
            // handler makes cannot overwrite them.
            ActiveSportDisciplineItem = _state.SportDisciplineItemModel;

            GroupSexItem = _state.GroupSexItem;
            GroupAgeItem = _state.GroupAgeItem;
            // Because this is restored after the group items, a change here makes its handler
            // reset GroupAgeItem and GroupSexItem again and rebuild results.
            ActiveAgeItemModel = _state.AgeItemModel;

            SelectedIndex = _state.SelectedIndex;
        }

        private void SaveState()
        {
            // Only the active discipline is written back; the other State fields keep the values
            // State was created with.
            _state.SportDisciplineItemModel = ActiveSportDisciplineItem;
        }

        #endregion

        #region Hidden Members

        private bool IsActiveCommand(OptionModel<string> c)
        {
            return c != null &&
                   c.Value == ActiveCommand.Value;
        }

        /// <summary>
        /// The commands are the regions of the activity's sportsmen, in their order. The first menu
        /// item starts checked.
        /// </summary>
        private void LoadCommands()
        {
            // Region items are appended, so each call adds them again. With no region items
            // Commands stays empty, no menu item exists and none is checked.
            ParentViewModel.RegionItems?.ForEach(Commands.Add);

            foreach (var c in Commands)
            {
                // Each menu item's command captures its own loop variable c, so choosing that item
                // sets ActiveCommand to exactly that option.
                CommandItems.Add(new MenuItemModel { Header = c.Title, ItemCommand = new DelegateCommand(() => { ActiveCommand = c; }) });
            }

            var ci = CommandItems.OfType<MenuItemModel>().FirstOrDefault();

            if (ci == null)
                return;

            ci.IsChecked = true;
        }

        private void SelectAge(IAgeModel a)
        {
            ActiveAgeItemModel = a;
        }

        private void SelectSportDiscipline(IDisciplineModel sd)
        {
            ActiveSportDisciplineItem = sd;
        }

        /// <summary>
        /// Both this and IsActiveCommand read ActiveCommand.Value whenever c is not null, so
        /// ActiveCommand must be set before either runs.
        /// </summary>
        private bool IsActiveCommandTag(OptionModel<string> c) => c != null && c.Value == ActiveCommand.Value;

        private bool CanClickAge(IAgeModel a) => a != null;

        /// <summary>
        /// Sex M feeds the M views and F feeds the F views. Null items never pass.
        /// </summary>
        private bool IsMaleDiscipline(IDisciplineModel w) => w != null && w.Sex == SexConvert.Man;

        private bool IsFemaleDiscipline(IDisciplineModel w) => w != null && w.Sex == SexConvert.Woman;

        private bool IsMaleSex(ISexModel s) => s != null && s.Id == SexConvert.Man;

        private bool IsFemaleSex(ISexModel s) => s != null && s.Id == SexConvert.Woman;

        /// <summary>
        /// With no active age, every non-null age passes; otherwise only the active one does.
        /// </summary>
        private bool IsActiveAge(IAgeModel a) => a != null && (ActiveAgeItemModel == null || a == ActiveAgeItemModel);

        private void InternalInitializeCommands()
        {
            ClickSexCommand = new DelegateCommand<ISexModel>(ClickSex);
            ClickSportDisciplineCommand = new DelegateCommand<IDisciplineModel>(ClickSportDiscipline);
            MouseDoubleClickCommand = new DelegateCommand<object>(MouseDoubleClick);
        }

        private void InternalInitializeResults()
        {
            Results = new ObservableCollection<IRankModel>();
            CommandResults = new ObservableCollection<ICommandItemModel>();
            Commands = new ObservableCollection<OptionModel<string>>();
            CommandItems = new ObservableCollection<IMenuItem>();
        }

        /// <summary>
        /// The activity's ages and disciplines, and the commands of its sportsmen.
        /// </summary>
        private void InternalInitializeAges()
        {
            // The item collections are the parent's own instances, so these views follow the
            // parent's additions and removals. The M and F views share one source and differ only
            // in their filter.
            AgeItems = ParentViewModel.AgeItems;
            AgeItemsView = new ListCollectionView(AgeItems) { Filter = OnFilterAgeItems };
            SportDisciplineItems = ParentViewModel.SportDisciplineItems;
            SportDisciplineItemsViewM = new ListCollectionView(SportDisciplineItems) { Filter = OnFilterSportDisciplineItemsM };
            SportDisciplineItemsViewF = new ListCollectionView(SportDisciplineItems) { Filter = OnFilterSportDisciplineItemsF };
            LoadCommands();
        }

        /// <summary>
        /// Runs after LoadCommands; like the age setup, it takes the parent's sex collection itself
        /// and builds two views that differ only in their filter.
        /// </summary>
        private void InternalInitializeSex()
        {
            SexItems = ParentViewModel.SexItems;
            SexItemsViewM = new ListCollectionView(SexItems) { Filter = OnFilterSexItemsM };
            SexItemsViewF = new ListCollectionView(SexItems) { Filter = OnFilterSexItemsF };
        }

        #region Internals

        /// <summary>
        /// Plain holder for the selections that RestoreState reapplies; its fields are read in
        /// RestoreState and written in Init and SaveState.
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
