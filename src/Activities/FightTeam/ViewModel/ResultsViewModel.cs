namespace GaldeDex.Activities.FightTeam.ViewModel {

    using global::System;

    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Data;
    using System.Windows.Input;

    using DevExpress.Mvvm;

    using GaldeDex.Activities.Generic.Model;
    using GaldeDex.Activities.Generic.Resources;
    using GaldeDex.Activities.Generic.ViewModel;
    using GaldeDex.Activities.ViewModel;
    using GaldeDex.Application.ApplicationCore.Commands;
    using GaldeDex.Application.Commands.Messaging;
    using GaldeDex.Common.Configuration;
    using GaldeDex.Data;
    using GaldeDex.DataObjects.Model;

    using ISexModel = GaldeDex.DataObjects.Model.ISexModel;
    using IAgeModel = GaldeDex.DataObjects.Model.IAgeModel;
    using IDisciplineModel = GaldeDex.DataObjects.Model.IDisciplineModel;
    using AgeModel = GaldeDex.DataObjects.Model.AgeModel;
    using GaldeDex.MVVM;
    using GaldeDex.Activities.Generic.MVVM;
    using GaldeDex.Data.Model;

    public sealed class ResultsViewModel : SubDocumentViewModel, ISubDocumentViewModel<FightTeamActivityViewModel>, IResultsViewModel, IDisciplineViewModel {

        /// <summary>
        /// A snapshot of the user's filter selection and grid row, used by SaveState and
        /// RestoreState.
        /// </summary>
        private class State {
            internal GaldeDex.DataObjects.Model.IAgeModel AgeItemModel;
            internal GaldeDex.DataObjects.Model.IDisciplineModel SportDisciplineItemModel;
            internal GaldeDex.DataObjects.Model.ISexModel GroupSexItem;
            internal GaldeDex.DataObjects.Model.IAgeModel GroupAgeItem;
            internal int SelectedIndex;
        }

        private IAgeModel _allAges;
        private State _state;
        private IDeferrable _refreshResults;

        #region Init

        public ResultsViewModel() {
            Init();
        }

        /// <summary>
        /// All collections and commands are created here, before any refresh, so Refresh can append
        /// to them.
        /// </summary>
        private void Init() {
            IsVisibleF = true;
            IsVisibleM = true;
            _state = new State();
            AgeItems = new ObservableCollection<IAgeModel>();
            Results = new ObservableCollection<IRankModel>();
            SexItems = new ObservableCollection<ISexModel>();
            SportDisciplineItems = new ObservableCollection<IDisciplineModel>();
            ClickAgeCommand = new DelegateCommand<IAgeModel>(ClickAge);
            ClickSexCommand = new DelegateCommand<ISexModel>(ClickSex);
            ClickSportDisciplineCommand = new DelegateCommand<IDisciplineModel>(ClickSportDiscipline);
            MouseDoubleClickCommand = new DelegateCommand<object>(MouseDoubleClick);
        }

#endregion

        #region Commands

#region ClickAgeCommand

                private ICommand _ClickAgeCommand;

                 public ICommand ClickAgeCommand {
                    get { return _ClickAgeCommand; }
                    set {
                        if (_ClickAgeCommand != value) {
                            _ClickAgeCommand = value;
                        }
                    }
                }

                #endregion

                #region ClickSexCommand

                private ICommand _ClickSexCommand;

                 public ICommand ClickSexCommand {
                    get { return _ClickSexCommand; }
                    set {
                        if (_ClickSexCommand != value) {
                            _ClickSexCommand = value;
                        }
                    }
                }

                #endregion

                #region ClickSportDisciplineCommand

                private ICommand _ClickSportDisciplineCommand;

                 public ICommand ClickSportDisciplineCommand {
                    get { return _ClickSportDisciplineCommand; }
                    set {
                        if (_ClickSportDisciplineCommand != value) {
                            _ClickSportDisciplineCommand = value;
                        }
                    }
                }

                #endregion

                #region MouseDoubleClickCommand

                private ICommand _MouseDoubleClickCommand;

                 public ICommand MouseDoubleClickCommand {
                    get { return _MouseDoubleClickCommand; }
                    set {
                        if (_MouseDoubleClickCommand != value) {
                            _MouseDoubleClickCommand = value;
                        }
                    }
                }

                #endregion

        #endregion

        #region Properties

 #region ActiveAgeItemModel

                        private IAgeModel _ActiveAgeItemModel;

                        /// <summary>
                        /// The setter calls RefreshResults only when the reference changes.
                        /// Assigning the same item again does nothing.
                        /// </summary>
                        public IAgeModel ActiveAgeItemModel {
                            get { return _ActiveAgeItemModel; }
                            set {
                                if (_ActiveAgeItemModel != value) {
                                    var oldAgeItemModel = _ActiveAgeItemModel;
                                    _ActiveAgeItemModel = value;
                                    OnActiveAgeItemModelChanged(oldAgeItemModel);
                                }
                            }
                        }

                        #endregion

 #region ActiveSportDisciplineItem

                        private IDisciplineModel _ActiveSportDisciplineItem;

                        public IDisciplineModel ActiveSportDisciplineItem {
                            get { return _ActiveSportDisciplineItem; }
                            set {
                                if (_ActiveSportDisciplineItem != value) {
                                    var oldActiveSportDisciplineItem = _ActiveSportDisciplineItem;
                                    _ActiveSportDisciplineItem = value;
                                    OnActiveSportDisciplineItemChanged(oldActiveSportDisciplineItem);
                                }
                            }
                        }

                        #endregion

 #region AgeItems

                        private ObservableCollection<IAgeModel> _AgeItems;

                        public ObservableCollection<IAgeModel> AgeItems {
                            get {
                                return _AgeItems;
                            }
                            set {
                                if (_AgeItems != value) {
                                    _AgeItems = value;
                                }
                            }
                        }
                        #endregion

 #region AgeItemsView

                        private ListCollectionView _AgeItemsView;    

                        public ListCollectionView AgeItemsView {
                            get {
                                return _AgeItemsView;
                            }
                            set {
                                if (_AgeItemsView != value) {
                                    _AgeItemsView = value;
                                }
                            }
                        }
                        #endregion

 #region GroupAgeItem

                        private IAgeModel _GroupAgeItem;

                        /// <summary>
                        /// Changing the age group refreshes results. The age filter reads this
                        /// value, so it must be non-null before AgeItemsView is filtered.
                        /// </summary>
                        public IAgeModel GroupAgeItem {
                            get { return _GroupAgeItem; }
                            set {
                                if (_GroupAgeItem != value) {
                                    var oldGroupAgeItem = _GroupAgeItem;
                                    _GroupAgeItem = value;
                                    OnGroupAgeItemChanged(oldGroupAgeItem);
                                }
                            }
                        }
                        #endregion

 #region GroupSexItem

                        private ISexModel _GroupSexItem;

                        /// <summary>
                        /// Changing the sex group refreshes results. The sex filters read this
                        /// value.
                        /// </summary>
                        public ISexModel GroupSexItem {
                            get { return _GroupSexItem; }
                            set {
                                if (_GroupSexItem != value) {
                                    var oldGroupSexItem = _GroupSexItem;
                                    _GroupSexItem = value;
                                    OnGroupSexItemChanged(oldGroupSexItem);
                                }
                            }
                        }
                        #endregion

 #region IsVisibleF

                        private bool _IsVisibleF;

                        /// <summary>
                        /// Bound visibility flags. The filter callbacks overwrite them while views
                        /// are filtered. Both start true in Init.
                        /// </summary>
                        public bool IsVisibleF {
                            get {
                                return _IsVisibleF;
                            }
                            set {
                                if (_IsVisibleF != value) {
                                    _IsVisibleF = value;
                                }
                            }
                        }
                        #endregion

 #region IsVisibleM

                        private bool _IsVisibleM;

                        public bool IsVisibleM {
                            get {
                                return _IsVisibleM;
                            }
                            set {
                                if (_IsVisibleM != value) {
                                    _IsVisibleM = value;
                                }
                            }
                        }
                        #endregion

 #region ParentViewModel

                        public FightTeamActivityViewModel ParentViewModel {
                            get {
                                return GetParentViewModel<FightTeamActivityViewModel>();
                            }
                        }
                        #endregion

 #region Results

                        private ObservableCollection<IRankModel> _Results;

                        public ObservableCollection<IRankModel> Results {
                            get {
                                return _Results;
                            }
                            set {
                                if (_Results != value) {
                                    _Results = value;
                                }
                            }
                        }
                        #endregion

 #region ResultsView

                        private ListCollectionView _ResultsView;    

                        public ListCollectionView ResultsView {
                            get {
                                return _ResultsView;
                            }
                            set {
                                if (_ResultsView != value) {
                                    _ResultsView = value;
                                }
                            }
                        }
                        #endregion

 #region SelectedIndex

                        private int _SelectedIndex;  

                        public int SelectedIndex {
                            get { return _SelectedIndex; }
                            set {
                                if (_SelectedIndex != value) {
                                    _SelectedIndex = value;
                                }
                                
                            }
                        }
                        #endregion

 #region SexItems

                        private ObservableCollection<ISexModel> _SexItems;

                        public ObservableCollection<ISexModel> SexItems {
                            get {
                                return _SexItems;
                            }
                            set {
                                if (_SexItems != value) {
                                    _SexItems = value;
                                }
                            }
                        }
                        #endregion

 #region SexItemsViewM

                        private ListCollectionView _SexItemsViewM;    

                        public ListCollectionView SexItemsViewM {
                            get {
                                return _SexItemsViewM;
                            }
                            set {
                                if (_SexItemsViewM != value) {
                                    _SexItemsViewM = value;
                                }
                            }
                        }
                        #endregion

 #region SexItemsViewF

                        private ListCollectionView _SexItemsViewF;   

                        public ListCollectionView SexItemsViewF {
                            get {
                                return _SexItemsViewF;
                            }
                            set {
                                if (_SexItemsViewF != value) {
                                    _SexItemsViewF = value;
                                }
                            }
                        }
                        #endregion

 #region SportDisciplineItems

                        private ObservableCollection<IDisciplineModel> _SportDisciplineItems;

                        public ObservableCollection<IDisciplineModel> SportDisciplineItems {
                            get {
                                return _SportDisciplineItems;
                            }
                            set {
                                if (_SportDisciplineItems != value) {
                                    _SportDisciplineItems = value;
                                }
                            }
                        }
                        #endregion

 #region SportDisciplineItemsViewM

                        private ListCollectionView _SportDisciplineItemsViewM;   

                        public ListCollectionView SportDisciplineItemsViewM {
                            get {
                                return _SportDisciplineItemsViewM;
                            }
                            set {
                                if (_SportDisciplineItemsViewM != value) {
                                    _SportDisciplineItemsViewM = value;
                                }
                            }
                        }
                        #endregion

 #region SportDisciplineItemsViewF

                        private ListCollectionView _SportDisciplineItemsViewF;   

                        public ListCollectionView SportDisciplineItemsViewF {
                            get {
                                return _SportDisciplineItemsViewF;
                            }
                            set {
                                if (_SportDisciplineItemsViewF != value) {
                                    _SportDisciplineItemsViewF = value;
                                }
                            }
                        }
         #endregion

        #endregion

        #region Methods

        private void MouseDoubleClick(object row) {
            OnMouseDoubleClick();
        }

        public override void OnActivate() {
        }

        private void OnActiveAgeItemModelChanged(IAgeModel oldAgeItemModel) {
            RefreshResults();
        }

        private void OnActiveSportDisciplineItemChanged(IDisciplineModel oldActiveSportDisciplineItem) {
            RefreshResults();
        }
        public override void OnDestroy() {
        }

        /// <summary>
        /// A collection-view filter. It needs GroupAgeItem to be set. When the group is "all",
        /// every age passes; otherwise only the matching code passes.
        /// </summary>
        private bool OnFilterAgeItems(object obj) {
            var result = false;
            var ageItem = obj as IAgeModel;
            if (ageItem != null) {
                result = GroupAgeItem.Name == Names.AgeAll || ageItem.Code == GroupAgeItem.Code;
            }
            return result;
        }

        /// <summary>
        /// As a side effect it sets IsVisibleM from the male item's result. The last male item the
        /// view tests decides the visibility.
        /// </summary>
        private bool OnFilterSexItemsM(object obj) {
            var result = false;
            var sexItem = obj as ISexModel;
            if (sexItem != null) {
                result = GroupSexItem.Name == Names.SexAll || sexItem.Value == GroupSexItem.Value;
                if (sexItem.Value == 2) {
                    IsVisibleM = result;
                }
            }
            return result;
        }
        
        /// <summary>
        /// Same as the male filter, but it drives IsVisibleF from the item with value 1.
        /// </summary>
        private bool OnFilterSexItemsF(object obj) {
            var result = false;
            var sexItem = obj as ISexModel;
            if (sexItem != null) {
                result = GroupSexItem.Name == Names.SexAll || sexItem.Value == GroupSexItem.Value;
                if (sexItem.Value == 1) {
                    IsVisibleF = result;
                }
            }
            return result;
        }

        /// <summary>
        /// It needs ActiveSportDisciplineItem to be set. Male disciplines (SexValue 2) also drive
        /// IsVisibleM.
        /// </summary>
        private bool OnFilterSportDisciplineItemsM(object obj) {
            var result = false;
            var sportDisciplineItem = obj as IDisciplineModel;
            if (sportDisciplineItem != null) {
                result = ActiveSportDisciplineItem.Name == Names.SportDisciplineAll || sportDisciplineItem.Code == ActiveSportDisciplineItem.Code;
                if (sportDisciplineItem.SexValue == 2) {
                    IsVisibleM = result;

                }
            }
            return result;
        }

        /// <summary>
        /// Female disciplines (SexValue 1) drive IsVisibleF. The last one tested wins.
        /// </summary>
        private bool OnFilterSportDisciplineItemsF(object obj) {
            var result = false;
            var sportDisciplineItem = obj as IDisciplineModel;
            if (sportDisciplineItem != null) {
                result = ActiveSportDisciplineItem.Name == Names.SportDisciplineAll || sportDisciplineItem.Code == ActiveSportDisciplineItem.Code;
                if (sportDisciplineItem.SexValue == 1) {
                    IsVisibleF = result;
                }
            }
            return result;
        }

        private void OnGroupAgeItemChanged(IAgeModel oldGroupAgeItem) {
            RefreshResults();
        }
        
        private void OnGroupSexItemChanged(ISexModel oldGroupSexItem) {
             RefreshResults();
        }

        public override void ClearCollections() {
        }

        private void ClickAge(IAgeModel item) {
            ActiveAgeItemModel = item;
        }

        /// <summary>
        /// Focus is sent before the filter changes, so the results view is focused before it is
        /// rebuilt.
        /// </summary>
        private void ClickSex(ISexModel item) {
            Messenger.Default.Send(new FocusMessageCommand(FocusMessages.FocusResultsView));
            GroupSexItem = item;
        }

        private void ClickSportDiscipline(IDisciplineModel item) {
            Messenger.Default.Send(new FocusMessageCommand(FocusMessages.FocusResultsView));
            ActiveSportDisciplineItem = item;
        }

        /// <summary>
        /// The refresh is deferred by pushing the busy indicator. The caller must dispose the
        /// returned object to pop it.
        /// </summary>
        private IDisposable DeferRefreshResults() {
            return GetService<ISupportBusyIndicatorService>().BusyIndicator.Push();
        }

        internal string GetGroupingBy() {
             return Parameters.GetAsString(TkdParameters.ResultsGroupingBy, ResultGrouping.Place.ToString());
        }

        protected override void InternalInitialize() {
        }

        /// <summary>
        /// Sex items come before discipline items. Both setters they trigger refresh results, so
        /// the grid is rebuilt more than once during a refresh.
        /// </summary>
        public override void Refresh() {
            RefreshSexItems();
            RefreshDisciplineItems();
        }

        /// <summary>
        /// Items are appended, not replaced, so calling this twice adds duplicates. The "all" entry
        /// is added first. ResetActiveGroup relies on that by taking FirstOrDefault.
        /// </summary>
        private void RefreshDisciplineItems() {
            var fights = GetParentViewModel<FightTeamActivityViewModel>().GetFights();

            IDisciplineModel allDisciplines = new DisciplineModel { Code = DisciplineModel.CodeNoNameValue, Name = Names.SportDisciplineAll, SexValue = SexModel.GenderNoNameValue };
            SportDisciplineItems.Add(allDisciplines);
            // Disciplines with CodeNoNameValue are excluded because that code marks the "all"
            // entry. Duplicates are removed with DisciplineModelComparer.
            var disciplines = fights.Select(f => f.Discipline).Where(d => d.Code != DisciplineModel.CodeNoNameValue).Distinct(new DisciplineModelComparer());
            disciplines.Output(sd => SportDisciplineItems.Add(sd));
            // Setting the active item refreshes results, because the setter calls RefreshResults
            // on change.
            ActiveSportDisciplineItem = allDisciplines;

        }

        private void RefreshResults() {
            // Rebuilds Results from scratch on every filter change. The collection is cleared and
            // refilled, not replaced, so bindings to Results keep working.
            DoBusyZip(false, () => {
                // Grouping by place is the default when the parameter is not set. Only in this
                // mode are combined entries and defeated teams added.
                var resultsGrouping = ((ResultGrouping.Place.ToString() == GetGroupingBy()));

                var results = new ObservableCollection<IRankModel>();
                var points = GetPoints();
                foreach (var point in points) {                    
                    // Only the first point of each place makes a rank. For example, points with
                    // places 1, 2, 3, 3 give three ranks, and the second place-3 point is reached
                    // later through PointCollection.
                    if (results.Count(r => r.PlaceInt == point.PlaceInt) == 0) {
                        // Every rank gets the same points list as PointCollection. Later steps
                        // look up a rank's points by PlaceInt in that list.
                        var rankModel = new RankModel(point) {
                            PointCollection = points,
                            Name1 = point.Athlete1,
                            Region1 = point.Region1,
                            Name2 = point.Athlete2,
                            Region2 = point.Region2
                        };
                        results.Add(rankModel);
                    }
                }

                var rankList = new List<IRankModel>();
                if (resultsGrouping) {
                    foreach (var rank in results) {
                        // These are all points that share this rank's place, not just the one the
                        // rank was built from.
                        var points0 = rank.PointCollection.Where(p => p.PlaceInt == rank.PlaceInt).ToList();
                        var combineAthleteHasPoints = false;
                        foreach (var point in points0) {
                            // Takes the points of the same fight that belong to a completed fight
                            // whose athlete is combined for that medal color. The query is lazy,
                            // so it runs again in the loop below.
                            var combineAthletePoints =
                                from p in ParentViewModel.GetPoints(point.FightKey) 
                                let fight = ParentViewModel.GetFight(p.FightKey)
                                where ParentViewModel.FightIsComplete(p.FightKey)
                                where FightTeamActivityViewModel.AthleteIsCombined(ParentViewModel, fight, p.MedalColor)
                                select p;
                            // This is reassigned for each point of the place. After the loop it
                            // holds the result for the last point only, and that result decides
                            // whether defeated teams are added.
                            combineAthleteHasPoints = combineAthletePoints.When();
                            if (combineAthleteHasPoints) {
                                foreach (var p in combineAthletePoints) {
                                    // A combined point is matched by medal color alone. If none is
                                    // found, it is added to the points list so later ranks can
                                    // find it too.
                                    var combinePoint = rank.PointCollection.FirstOrDefault(pp => pp.MedalColor == p.MedalColor);
                                    if (combinePoint == null) {
                                        rank.PointCollection.Add(p);
                                        combinePoint = p;
                                    }
                                    var combineRank = new RankModel(combinePoint) {
                                        Name1 = p.Athlete1,
                                        Region1 = p.Region1,
                                        Region2 = p.Region2,
                                        Name2 = p.Athlete2,
                                        IsCombine = point.PlaceInt == combinePoint.PlaceInt,
                                        PointCollection = null
                                    };
                                    rankList.Add(combineRank);
                                }
                            }
                        }
                        // A place that produced combined entries gets no defeated-team rows, and
                        // its plain rank is not added to rankList either.
                        if (combineAthleteHasPoints) {
                            continue;
                        }
                        // Defeated-team rows come from fights that are complete, were executed,
                        // and have no loser set by GetLoser. The fight's sex and age codes must
                        // also be outside the comma-separated exception lists. An empty parameter
                        // is turned into an empty string before it is split.
                        var ranksInDenominator = (
                            from point in rank.PointCollection
                            let fight = ParentViewModel.GetFight(point.FightKey)
                            where point.PlaceInt == rank.PlaceInt
                            where ParentViewModel.FightIsComplete(fight.Number)
                            let notExecuteFight = FightTeamActivityViewModel.GetFightNotExecute(GetParentViewModel<FightTeamActivityViewModel>(), fight)
                            where notExecuteFight == null
                            let loser = GetLoser(fight)
                            where loser == null
                            where fight.Sex.Code.Intersect2(Parameters.GetAsString(TkdParameters.ExceptInSexCode).GetEmptyString().Split(',').Select(BasicExtension.ToInt)).None()
                            where fight.Age.Code.Intersect2(Parameters.GetAsString(TkdParameters.ExceptInAgeCode).GetEmptyString().Split(',').Select(BasicExtension.ToInt)).None()
                            let loserTeam = fight.Teams.Where(t => t.IsSelect == false).FirstOrDefault()
                            where loserTeam != null
                            select GetPoints(loserTeam)).Where();
                        foreach (var points1 in ranksInDenominator) {
                            // Each row is built from the first point of the defeated team's points
                            // and keeps the whole list.
                            var r = new RankModel(points1.FirstOrDefault()) { PointCollection = points1, IsDenominator = true };
                            rankList.Add(r);
                        }
                    }
                }
                Results.Clear();
                // In place-grouping mode, only rankList is shown. The discipline and age filters
                // are not applied here.
                if (resultsGrouping) {
                    (from r in rankList
                     orderby r.PlaceInt, r.Age.Index, r.Sex.Value, r.Weight.Value, r.Discipline.Code, r.FightInt descending, r.IsDenominator ascending
                     select r).Each(r => Results.Add(r));

                } else {
                    (from r in results orderby r.PlaceInt, 
                     r.Sex.Value,
                     r.Age.Index, 
                     r.Weight.Value,
                     r.Discipline.Code
                     where ActiveSportDisciplineItem.Code == DisciplineModel.CodeNoNameValue || r.Discipline.Code == ActiveSportDisciplineItem.Code
                     where FitlerAge(ParentViewModel, r.Age)
                     select r).Each(r => Results.Add(r));
                }
            });
        }

        /// <summary>
        /// Sex values are 2 for male, 1 for female and 0 for all. The filters below test for 2 and
        /// 1. Items are appended, so repeated calls add duplicates.
        /// </summary>
        private void RefreshSexItems() {
            var fights = GetParentViewModel<FightTeamActivityViewModel>().GetFights();

            ISexModel sexM = new SexModel { Value = 2, Name = Names.SexMale };
            ISexModel sexF = new SexModel { Value = 1, Name = Names.SexFemale };
            ISexModel sexA = new SexModel { Value = 0, Name = Names.SexAll };
            SexItems.Add(sexM);
            SexItems.Add(sexF);
            SexItems.Add(sexA);
            // Selecting "all" triggers a refresh through the setter when the value changes.
            GroupSexItem = sexA;
            _allAges = new AgeModel {
                Code = AgeModel.CodeNoNameValue,
                Name = Names.AgeAll
            };

            AgeItems.Add(_allAges);
        }

        /// <summary>
        /// This depends on the "all" entries being first in AgeItems and SportDisciplineItems. The
        /// sex "all" entry is found by name because it is added last.
        /// </summary>
        private void ResetActiveGroup() {
            ActiveAgeItemModel = AgeItems.FirstOrDefault();
            ActiveSportDisciplineItem = SportDisciplineItems.FirstOrDefault();
            GroupSexItem = SexItems.Where(s => s.Name == Names.SexAll).FirstOrDefault();
        }

        /// <summary>
        /// Each assignment below goes through a setter. Every filter value that differs from the
        /// current one causes its own RefreshResults.
        /// </summary>
        private void RestoreState() {
            SelectedIndex = _state.SelectedIndex;
            ActiveAgeItemModel = _state.AgeItemModel;
            ActiveSportDisciplineItem = _state.SportDisciplineItemModel;
            GroupAgeItem = _state.GroupAgeItem;
            GroupSexItem = _state.GroupSexItem;
        }

        /// <summary>
        /// Stores references, not copies. Restoring returns the same item objects, which must still
        /// be in the item lists to show as selected.
        /// </summary>
        private void SaveState() {
            _state.SelectedIndex = SelectedIndex;
            _state.AgeItemModel = ActiveAgeItemModel;
            _state.SportDisciplineItemModel = ActiveSportDisciplineItem;
            _state.GroupAgeItem = GroupAgeItem;
            _state.GroupSexItem = GroupSexItem;
        }

        #endregion

    }
}
