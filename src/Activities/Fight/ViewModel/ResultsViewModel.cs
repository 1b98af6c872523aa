namespace GaldeDex.Activities.Fight.ViewModel
{
    using DevExpress.Mvvm;

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Threading;

    using GaldeDex.Activities.Generic.Model;
    using GaldeDex.Activities.Generic.MVVM;
    using GaldeDex.Activities.Generic.ViewModel;
    using GaldeDex.Activities.ViewModel;
    using GaldeDex.Data;
    using GaldeDex.DataObjects;
    using GaldeDex.DataObjects.Model;
    using GaldeDex.Model;
    using GaldeDex.MVVM;

    using VgrSoft.Logging;

    public sealed class ResultsViewModel : SubDocumentViewModel, ISubDocumentViewModel<FightActivityViewModel>, IResultsViewModel, IDisciplineViewModel
    {
        #region Data

        private IAgeModel _allAges;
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
            InternalInitializeWeightCategories();
            InternalInitializeResults();

            // Starting state is "all" for every filter, so on first activation nothing is
            // excluded.
            _state = new State
            {
                AgeItemModel = Ages.AgeAll,
                SportDisciplineItemModel = SportDisciplines.SportDisciplineAllM,
                GroupSexItem = DataObjectCollections.SexItemAll,
                GroupAgeItem = _allAges,
                SelectedIndex = 0
            };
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

        public FightActivityViewModel ParentViewModel => ((FightActivityDocument) Parent).ViewModel;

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
                ActiveCommand = ActiveCommand.IsNotNull() && ActiveCommand.Tag == s.Value
                    ? s.Value.ToOption()
                    : s.Value.ToOption();
            }
        }

        private void MouseDoubleClick(object row) => OpenChildDocumentEdit(LookupWorker.OpenFightActivityEditDialog);

        #endregion

        #region Overrides

        public override void OnActivate()
        {
            RestoreState();
        }

        /// <summary>
        /// Changing the active age clears the group filters, refreshes the side lists, and rebuilds
        /// the ranking.
        /// </summary>
        private void OnActiveAgeItemModelChanged(IAgeModel oldAgeItemModel)
        {
            ResetActiveGroup();

            RefreshSexItems();
            RefreshDisciplineItems();

            Results?.Refresh();
            CommandResults?.Refresh();

            RefreshResults();
        }

        /// <summary>
        /// Switching command resets the group filters and refreshes the lists before the ranking is
        /// rebuilt for the new command's fights.
        /// </summary>
        private void OnActiveCommandChanged(OptionModel<string> oldActiveCommand)
        {
            ResetActiveGroup();

            RefreshSexItems();
            RefreshDisciplineItems();

            CommandResults?.Refresh();

            RefreshResults();
        }

        private void OnActiveSportDisciplineItemChanged(IDisciplineModel oldActiveSportDisciplineItem)
        {
            ResetActiveGroup();

            RefreshSexItems();
            RefreshDisciplineItems();

            Results?.Refresh();
            CommandResults?.Refresh();

            RefreshResults();
        }

        public override void OnDestroy()
        {
            SaveState();
        }

        private bool OnFilterAgeItems(object obj) => IsActiveAge(obj as IAgeModel);

        private bool OnFilterSexItemsM(object obj) => IsMaleSex(obj as ISexModel);

        private bool OnFilterSexItemsF(object obj) => IsFemaleSex(obj as ISexModel);

        private bool OnFilterSportDisciplineItemsM(object obj) => IsMaleDiscipline(obj as IDisciplineModel);

        private bool OnFilterSportDisciplineItemsF(object obj) => IsFemaleDiscipline(obj as IDisciplineModel);

        /// <summary>
        /// A group change only narrows results, so the side lists are not refreshed here.
        /// </summary>
        private void OnGroupAgeItemChanged(IAgeModel oldGroupAgeItem)
        {
            Results?.Refresh();

            RefreshResults();
        }

        private void OnGroupSexItemChanged(ISexModel oldGroupSexItem)
        {
            Results?.Refresh();

            RefreshResults();
        }

        public override void ClearCollections()
        {
            ClearCollection(Results);
            ClearCollection(CommandResults);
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
        /// A single deferrable is created on first use and reused by every later call, with a 500
        /// ms delay on the CommandResults refresh.
        /// </summary>
        private IDisposable DeferRefreshCommandResults()
        {
            return _refreshCommandResults ?? (_refreshCommandResults =
                       Deferred(() => CommandResults?.Refresh(), TimeSpan.FromMilliseconds(500)));
        }

        /// <summary>
        /// The Results refresh is deferred by 500 ms in the same way, using one cached deferrable.
        /// </summary>
        private IDisposable DeferRefreshResults()
        {
            return _refreshResults ?? (_refreshResults =
                       Deferred(() => Results?.Refresh(), TimeSpan.FromMilliseconds(500)));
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
            // Ages and sexes load at ApplicationIdle priority, after pending UI work. Until then
            // the age and sex views can be null, hence the null-conditional refreshes.
            Dispatcher?.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
            {
                InternalInitializeAges();
                InternalInitializeSex();
                RefreshSexItems();
                RefreshDisciplineItems();
            }));
        }

        /// <summary>
        /// Collections are cleared before rebuilding. Any exception goes to OnException instead of
        /// propagating.
        /// </summary>
        public override void Refresh()
        {
            try
            {
                ClearCollections();

                using (LockWindowClose())
                {
                    RefreshSexItems();
                    RefreshDisciplineItems();
                    RefreshResults();
                }
            }
            catch (Exception ex)
            {
                this.OnException(ex);
            }
        }

        private void RefreshCommandResults()
        {
            DeferRefreshCommandResults();
        }

        private void RefreshDisciplineItems()
        {
            SportDisciplineItemsViewM?.Refresh();
            SportDisciplineItemsViewF?.Refresh();
        }

        private void RefreshResults()
        {
            // Closing the window is locked while the ranking is rebuilt.
            using (LockWindowClose())
            {
                try
                {
                    // Only fights of the active command in the parent's current event and program
                    // are considered. They are sorted by FightOrder, so earlier fights fill Rank1
                    // before later ones fill Rank2.
                    var fights = DataObjects.Fights
                        .Where(f => f.FightCommand == ActiveCommand.Value &&
                                    f.Event.EventId == ParentViewModel.Program.Event.EventId &&
                                    f.Program.ProgramId == ParentViewModel.Program.ProgramId)
                        .OrderBy(f => f.FightOrder)
                        .ToList();

                    // Results is recreated if it is missing, so the Any and First calls below have
                    // a collection to read.
                    if (Results == null)
                        InternalInitializeResults();

                    Results?.Clear();

                    // With no fights, both tables are emptied and no places are assigned.
                    if (fights.Count == 0)
                    {
                        Results?.Clear();
                        CommandResults?.Clear();
                        return;
                    }

                    using (DeferRefreshResults())
                    {
                        foreach (var f in fights)
                        {
                            try
                            {
                                var d = f.Discipline;

                                // A null filter makes every fight fail its check, so nothing is
                                // listed. An "all" item or an id of 0 lets every discipline
                                // through.
                                if (ActiveSportDisciplineItem == null ||
                                    !ActiveSportDisciplineItem.IsAllItem &&
                                    !ActiveSportDisciplineItem.DisciplineId.Equals(0L))
                                {
                                    if (!d.DisciplineId.Equals(ActiveSportDisciplineItem?.DisciplineId))
                                        continue;
                                }

                                // The same rule applies to sex: a null filter skips every fight,
                                // while IsAllItem or SexId 0 matches all.
                                if (GroupSexItem == null ||
                                    !GroupSexItem.IsAllItem &&
                                    !GroupSexItem.SexId.Equals(0L) &&
                                    !d.SexId.Equals(GroupSexItem.SexId))
                                    continue;

                                var age = d.Age;

                                // Age is filtered twice, by the active age and then by the group
                                // age. A fight must pass both, and each passes for null-free "all"
                                // items or id 0.
                                if (ActiveAgeItemModel == null ||
                                    !ActiveAgeItemModel.IsAllItem &&
                                    !ActiveAgeItemModel.AgeId.Equals(0L) &&
                                    !age.AgeId.Equals(ActiveAgeItemModel.AgeId))
                                    continue;

                                if (GroupAgeItem == null ||
                                    !GroupAgeItem.IsAllItem &&
                                    !GroupAgeItem.AgeId.Equals(0L) &&
                                    !age.AgeId.Equals(GroupAgeItem.AgeId))
                                    continue;

                                // One rank row is kept per GroupingBy value, compared
                                // case-insensitively. For example, "a1" and "A1" share a row.
                                if (!Results.Any(ri => string.Equals(ri.MatchNumber, f.GroupingBy,
                                    StringComparison.OrdinalIgnoreCase)))
                                {
                                    Results?.Add(new RankModel
                                    {
                                        Age = age.ScreenName,
                                        AgeFrom = age.AgeFrom,
                                        AgeTo = age.AgeTo,
                                        FightOrder = f.FightOrder,
                                        Discipline = d.ScreenNameFull,
                                        DisciplineId = d.DisciplineId,
                                        MatchNumber = f.GroupingBy,
                                        HeightFrom = d.HeightFrom,
                                        HeightTo = d.HeightTo,
                                        WeightFrom = d.WeightFrom,
                                        WeightTo = d.WeightTo,
                                        Sex = d.Sex.ShortName,
                                        SportDiscipline = d.ScreenName,
                                        DisciplineValue = d.ScreenName.GetNumber(),
                                    });
                                }

                                // Once the row exists, First always finds it, so the null check
                                // only guards against Results being null.
                                var r = Results?.First(ri =>
                                    string.Equals(ri.MatchNumber, f.GroupingBy, StringComparison.OrdinalIgnoreCase));

                                // A row that already has both places filled ignores later fights.
                                // Its FightId and FightNumber stay at the fight that completed it.
                                if (r == null || r.Rank1.IsNotNullOrEmpty() && r.Rank2.IsNotNullOrEmpty())
                                    continue;

                                // Command, FightNumber and FightId are written before the
                                // IsFinished check. An unfinished fight still becomes the row's
                                // reference fight until both places are known.
                                r.Command = ActiveCommand.Tag;
                                r.FightNumber = f.FightOrder.ToString();
                                r.FightId = f.FightId;

                                if (!f.IsFinished)
                                    continue;

                                var winnerTeam = f.WinnerTeam;

                                if (winnerTeam != null)
                                {
                                    // The first finished winner in fight order takes first place,
                                    // and the next finished winner takes second.
                                    if (r.Rank1.IsNullOrEmpty())
                                    {
                                        r.Rank1Acr = winnerTeam.Acronym;
                                        r.Rank1Name = winnerTeam.Name;
                                        r.Rank1FullName = winnerTeam.FullName;
                                        r.Rank1City = winnerTeam.City;
                                        r.Rank1Country = winnerTeam.Country.ShortName;
                                    }
                                    else
                                    {
                                        r.Rank2Acr = winnerTeam.Acronym;
                                        r.Rank2Name = winnerTeam.Name;
                                        r.Rank2FullName = winnerTeam.FullName;
                                        r.Rank2City = winnerTeam.City;
                                        r.Rank2Country = winnerTeam.Country.ShortName;
                                    }
                                }
                            }
                            catch (System.Exception ex)
                            {
                                // A failure on one fight is logged and that fight is skipped, so
                                // the remaining fights are still ranked.
                                Log.WriteWarning("RefreshResults 1, {0}", ex);
                            }
                        }

                        var rankList = new List<IRankModel>();

                        // Second pass. A row without a Rank2 takes the team at Position 1 of its
                        // reference fight as runner-up. This runs whether or not that fight is
                        // finished.
                        foreach (var r in Results)
                        {
                            var fight = DataObjects.GetFight(r.FightId);
                            var teamLooser = fight?.Teams?.FirstOrDefault(t => t.Position == 1);

                            if (!r.Rank2.IsNotNullOrEmpty() && teamLooser != null)
                            {
                                r.Rank2Acr = teamLooser.Acronym;
                                r.Rank2Name = teamLooser.Name;
                                r.Rank2FullName = teamLooser.FullName;
                                r.Rank2City = teamLooser.City;
                                r.Rank2Country = teamLooser.Country.ShortName;
                            }

                            rankList.Add(r);
                        }

                        var place = 0;
                        // minRank is the lowest Rank among the rows. With an empty list it is the
                        // default value, and the loops below then do nothing.
                        var minRank = rankList.OrderBy(r => r.Rank).Select(rd => rd.Rank).FirstOrDefault();

                        var processedRanks = new HashSet<IRankModel>();

                        // Every row not at minRank goes into ranksInDenominator, ordered by Rank.
                        // Each entry pairs the rank with its row so the place rule can compare
                        // both.
                        var ranksInDenominator = rankList
                            .Where(r => r.Rank != minRank)
                            .OrderBy(r => r.Rank)
                            .Select(r => Tuple.Create(r.Rank, r))
                            .ToList();

                        // Each call hands out the current place to the first pending row and
                        // removes it from the list. Removing inside the foreach is only allowed
                        // because the loop breaks right after.
                        void DenominatorLoop(Action<int> action = null)
                        {
                            foreach (var t in ranksInDenominator)
                            {
                                if (processedRanks.Contains(t.Item2))
                                    continue;

                                // The optional action runs before the place is written. This lets
                                // it raise place first, so the row receives the raised value.
                                action?.Invoke(place);

                                t.Item2.Place = place.ToString();

                                processedRanks.Add(t.Item2);

                                ranksInDenominator.Remove(t);

                                break;
                            }
                        }

                        // Every row at the lowest rank gets place 1. Each such row also assigns
                        // place 1 to one pending row. For example, two minRank rows give up to
                        // four rows place 1.
                        foreach (var r in rankList.Where(r => r.Rank == minRank))
                        {
                            place = 1;
                            r.Place = place.ToString();
                            processedRanks.Add(r);

                            DenominatorLoop();
                        }

                        // Each pass places one pending row and then moves place up by one. The
                        // loop ends only when the pending list is empty, so every row left in it
                        // gets a place.
                        for (; ; place++)
                        {
                            DenominatorLoop(p =>
                            {
                                // When a pending entry's stored rank equals the current place,
                                // place is raised one extra step before it is assigned.
                                if (ranksInDenominator.Any(t => t.Item1 == p && t.Item2.Rank == p))
                                    place++;
                            });

                            if (ranksInDenominator.Count == 0)
                                break;
                        }

                        // These are rows still without a place, ordered by Rank. Pool number
                        // breaks ties only outside team fights, and category value comes last, in
                        // descending order.
                        var results = Results
                            .Where(r => r.Place.IsNullOrEmpty())
                            .OrderBy(r => r.Rank);

                        if (!ParentViewModel.IsTeamFight)
                            results = results.ThenBy(r => r.PoolNumber);

                        foreach (var r in results
                            .ThenByDescending(r => r.CategoryValue))
                        {
                            if (processedRanks.Contains(r))
                                continue;

                            place = 0;

                            DenominatorLoop();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteWarning("RefreshResults 2, {0}", ex);
                }
            }
        }

        private void RefreshSexItems()
        {
            SexItemsViewM?.Refresh();
            SexItemsViewF?.Refresh();
        }

        /// <summary>
        /// Any age id on the group filter returns it to all ages. Any sex other than the "all" item
        /// returns it to all sexes.
        /// </summary>
        private void ResetActiveGroup()
        {
            if (GroupAgeItem.AgeId.IsNotNullOrEmpty())
                GroupAgeItem = _allAges;

            if (GroupSexItem.SexId != DataObjectCollections.SexItemAll.SexId)
                GroupSexItem = DataObjectCollections.SexItemAll;
        }

        /// <summary>
        /// Commands must not be empty. If there is no match, the first command is used, and with
        /// none at all c is null and c.Value throws.
        /// </summary>
        private void RestoreState()
        {
            ClickAgeCommand = new DelegateCommand<IAgeModel>(a => ClickAge(a), CanClickAge);

            var c = Commands.FirstOrDefault(f => f.Value == ActiveCommand?.Value)
                    ?? Commands.FirstOrDefault();

            // ActiveCommand is set first. Its change handler resets the group filters and
            // refreshes results before the other filters are restored.
            ActiveCommand = c;
            ActiveCommandProxy = new AnyBindingProxy<string>(c.Value);

            ActiveSportDisciplineItem = _state.SportDisciplineItemModel;

            // The group filters are restored before the active age. Setting the active age runs
            // ResetActiveGroup, which can put them back to "all".
            GroupSexItem = _state.GroupSexItem;
            GroupAgeItem = _state.GroupAgeItem;
            ActiveAgeItemModel = _state.AgeItemModel;

            SelectedIndex = _state.SelectedIndex;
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

        /// <summary>
        /// A command counts as active only when both value and tag match.
        /// </summary>
        private bool IsActiveCommand(OptionModel<string> c)
        {
            return c != null &&
                   c.Value == ActiveCommand.Value &&
                   c.Tag == ActiveCommand.Tag;
        }

        /// <summary>
        /// Commands are ordered by sequence and then by number. The first menu item starts checked.
        /// Errors are logged and rethrown.
        /// </summary>
        private void LoadCommands(SQLiteDBTransaction transaction)
        {
            try
            {
                var commands = DataObjects.NewCommandCollection(transaction)
                    .OrderBy(c => c.Sequence)
                    .ThenBy(c => c.CommandNumber)
                    .ToList();

                Commands.AddRange(commands.Select(c =>
                    new OptionModel<string>(c.CommandNumber, c.CommandName, c.ShortName)));

                // Each menu item captures its own command and makes it active when clicked.
                foreach (var c in Commands
                    .Select(c => new MenuItemModel(c.Label, c.Value, c.Tag, p => { ActiveCommand = c; }, IsActiveCommand)))
                {
                    CommandItems.Add(new DecoratedMenuItemModel(c));
                }

                var ci = CommandItems.FirstOrDefault();

                if (ci == null)
                    return;

                ci.IsChecked = true;
            }
            catch (Exception ex)
            {
                Log.WriteError("Error on Commands.AddRange(commands), " + ex);
                throw;
            }
        }

        private void SelectAge(IAgeModel a)
        {
            ActiveAgeItemModel = a;
        }

        private void SelectSportDiscipline(IDisciplineModel sd)
        {
            ActiveSportDisciplineItem = sd;
        }

        private bool IsActiveCommandTag(OptionModel<string> c) => c != null && c.Tag == ActiveCommand.Tag;

        /// <summary>
        /// The "all" age item cannot be clicked.
        /// </summary>
        private bool CanClickAge(IAgeModel a) => a != null && !a.IsAllItem;

        /// <summary>
        /// Sex id 1 feeds the M views and 2 feeds the F views. Null items never pass.
        /// </summary>
        private bool IsMaleDiscipline(IDisciplineModel w) => w != null && w.SexId.Equals(1);

        private bool IsFemaleDiscipline(IDisciplineModel w) => w != null && w.SexId.Equals(2);

        private bool IsMaleSex(ISexModel s) => s != null && s.SexId.Equals(1);

        private bool IsFemaleSex(ISexModel s) => s != null && s.SexId.Equals(2);

        /// <summary>
        /// With no active age, every non-null age is shown.
        /// </summary>
        private bool IsActiveAge(IAgeModel a) => a != null && (ActiveAgeItemModel == null || a.AgeId == ActiveAgeItemModel.AgeId);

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
