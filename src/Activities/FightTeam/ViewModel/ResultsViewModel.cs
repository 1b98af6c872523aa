/*
 * Keeps the sex, age and discipline choices for a team fight activity and turns them into a ranked
 * list of team placements in Results. The click commands set the active choice, and each change of
 * a choice property calls RefreshResults. RefreshResults reads the teams of the parent activity
 * and rebuilds Results in place. Refresh needs a parent activity to exist. It clears the choice
 * lists, adds the sex and "all" entries, then adds the disciplines found in the parent's fights,
 * and that last step triggers the full rebuild. The filter predicates also write the M and F
 * visibility flags, and SaveState and RestoreState copy the current selection through a private
 * State object.
 */
namespace GaldeDex.Activities.FightTeam.ViewModel {

    using global::System;

    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Data;
    using System.Windows.Input;

    using DevExpress.Mvvm;
    using DevExpress.Mvvm.Native;

    using GaldeDex.Activities.Generic.Model;
    using GaldeDex.Activities.Generic.ViewModel;
    using GaldeDex.Activities.ViewModel;
    using GaldeDex.Data;
    using GaldeDex.DataObjects.Model;

    using ISexModel = GaldeDex.DataObjects.Model.ISexModel;
    using IAgeModel = GaldeDex.DataObjects.Model.IAgeModel;
    using IDisciplineModel = GaldeDex.DataObjects.Model.IDisciplineModel;
    using AgeModel = GaldeDex.DataObjects.Model.AgeModel;
    using GaldeDex.MVVM;
    using GaldeDex.Activities.Generic.MVVM;
    using GaldeDex.Data.Model;
    using GaldeDex.Properties;

    /// <summary>
    /// Appears as a sub-document of a FightTeamActivityViewModel. The parent is looked up on demand
    /// through ParentUntil and is not stored in a field.
    /// </summary>
    public sealed class ResultsViewModel : SubDocumentViewModel, ISubDocumentViewModel<FightTeamActivityViewModel>, IResultsViewModel, IDisciplineViewModel {

        /// <summary>
        /// Holds the selection that SaveState records and RestoreState puts back. It stores object
        /// references, not copies.
        /// </summary>
        private class State {
            internal GaldeDex.DataObjects.Model.IAgeModel AgeItemModel;
            internal GaldeDex.DataObjects.Model.IDisciplineModel SportDisciplineItemModel;
            internal GaldeDex.DataObjects.Model.ISexModel GroupSexItem;
            internal GaldeDex.DataObjects.Model.IAgeModel GroupAgeItem;
            internal int SelectedIndex;
        }

        /// <summary>
        /// The all-ages entry from the latest RefreshSexItems. RefreshResults treats
        /// ActiveAgeItemModel as "all ages" only when it is this exact object, or when it is null.
        /// </summary>
        private IAgeModel _allAges;
        /// <summary>
        /// Created once in Init and reused for each SaveState and RestoreState pair.
        /// </summary>
        private State _state;
        private IDeferrable _refreshResults;

        #region Init

        public ResultsViewModel() {
            Init();
        }

        /// <summary>
        /// The constructor runs this before any Refresh. The collections therefore exist from the
        /// start, and ClearCollections and the Refresh methods can add to them without null checks.
        /// </summary>
        private void Init() {
            IsVisibleF = true;
            IsVisibleM = true;
            _state = new State();
            AgeItems = new ObservableCollection<IAgeModel>();
            Results = new ObservableCollection<IRankModel>();
            SexItems = new ObservableCollection<ISexModel>();
            SportDisciplineItems = new ObservableCollection<IDisciplineModel>();
            // Each command forwards its typed parameter to a Click method. That method sets the
            // matching selection property, and the property's setter rebuilds Results.
            ClickAgeCommand = new DelegateCommand<IAgeModel>(ClickAge);
            ClickSexCommand = new DelegateCommand<ISexModel>(ClickSex);
            ClickSportDisciplineCommand = new DelegateCommand<IDisciplineModel>(ClickSportDiscipline);
            MouseDoubleClickCommand = new DelegateCommand<object>(MouseDoubleClick);
        }

#endregion

        #region Commands

#region ClickAgeCommand

                /// <summary>
                /// Like the other command properties, the setter only stores a new value. Nothing
                /// else reacts when a command is replaced.
                /// </summary>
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
                        /// The setter calls OnActiveAgeItemModelChanged only when the reference
                        /// differs. Assigning the same item again does not rebuild Results.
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

                        /// <summary>
                        /// The setter rebuilds Results through OnActiveSportDisciplineItemChanged
                        /// on each real change. While this is null, RefreshResults returns without
                        /// touching Results.
                        /// </summary>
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

                        /// <summary>
                        /// A change rebuilds Results, but the query in RefreshResults filters ages
                        /// by ActiveAgeItemModel, not by this item. OnFilterAgeItems is what reads
                        /// it.
                        /// </summary>
                        private IAgeModel _GroupAgeItem;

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
                        /// A change rebuilds Results. The "all" entry is recognised by its Name
                        /// matching Resources.All, not by its Id.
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

                        /// <summary>
                        /// Init starts both flags as true. After that, they are written as side
                        /// effects of the filter predicates for the women's and men's items.
                        /// </summary>
                        private bool _IsVisibleF;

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

                        /// <summary>
                        /// Each read walks up the parent chain again, so the result can be null
                        /// when no FightTeamActivityViewModel is above this one.
                        /// </summary>
                        public FightTeamActivityViewModel ParentViewModel {
                            get {
                                return ParentUntil<FightTeamActivityViewModel>();
                            }
                        }
                        #endregion

 #region Results

                        /// <summary>
                        /// RefreshResults clears and refills this same instance rather than
                        /// assigning a new collection.
                        /// </summary>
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

                        /// <summary>
                        /// Plain storage for the selected row index. It is only carried through
                        /// SaveState and RestoreState.
                        /// </summary>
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

        /// <summary>
        /// The team of the row is shown in the team dialog, read only.
        /// </summary>
        private void MouseDoubleClick(object row) {
            // Clicks on anything other than a rank row are ignored, and so are rows whose team is
            // not of this exact generic team type. The ParentViewModel reference is not
            // null-checked here.
            if (row is IRankModel rank && rank.TeamModel is ITeamModel<TeamAttributeModel, SportsmanAttributeModel> team)
                ParentViewModel.EditTeam(team, ref team, true);
        }

        public override void OnActivate() {
        }

        /// <summary>
        /// The old value is not used. Any change of the active age triggers a full rebuild.
        /// </summary>
        private void OnActiveAgeItemModelChanged(IAgeModel oldAgeItemModel) {
            RefreshResults();
        }

        private void OnActiveSportDisciplineItemChanged(IDisciplineModel oldActiveSportDisciplineItem) {
            RefreshResults();
        }
        public override void OnDestroy() {
        }

        /// <summary>
        /// Needs GroupAgeItem to be set, because its Name is read for each age item tested. Objects
        /// that are not age models are filtered out.
        /// </summary>
        private bool OnFilterAgeItems(object obj) {
            var result = false;
            var ageItem = obj as IAgeModel;
            if (ageItem != null) {
                // Example: when GroupAgeItem is the all-ages entry, every age item passes. When it
                // is a specific age, only that same object passes, since the comparison is by
                // reference.
                result = GroupAgeItem.Name == Resources.All || ageItem == GroupAgeItem;
            }
            return result;
        }

        /// <summary>
        /// Needs GroupSexItem to be set. Items are matched on Id here, unlike the age filter, which
        /// compares the objects themselves.
        /// </summary>
        private bool OnFilterSexItemsM(object obj) {
            var result = false;
            var sexItem = obj as ISexModel;
            if (sexItem != null) {
                // Example: with the women's entry chosen, the men's item gives Id M against F and
                // fails, while the women's item passes. The "all" entry passes both through its
                // Name.
                result = GroupSexItem.Name == Resources.All || sexItem.Id == GroupSexItem.Id;
                // Only the men's item writes IsVisibleM. The result of testing the "all" item
                // leaves the flag untouched.
                if (sexItem.Id == SexConvert.Man) {
                    IsVisibleM = result;
                }
            }
            return result;
        }
        
        /// <summary>
        /// Mirrors OnFilterSexItemsM, but records the women's item's result in IsVisibleF.
        /// </summary>
        private bool OnFilterSexItemsF(object obj) {
            var result = false;
            var sexItem = obj as ISexModel;
            if (sexItem != null) {
                // For the "all" entry, Id is not set, so a match on Id alone would fail. The Name
                // check comes first and short-circuits.
                result = GroupSexItem.Name == Resources.All || sexItem.Id == GroupSexItem.Id;
                if (sexItem.Id == SexConvert.Woman) {
                    IsVisibleF = result;
                }
            }
            return result;
        }

        /// <summary>
        /// It needs ActiveSportDisciplineItem to be set. Men's disciplines (Sex M) also drive
        /// IsVisibleM.
        /// </summary>
        private bool OnFilterSportDisciplineItemsM(object obj) {
            var result = false;
            var sportDisciplineItem = obj as IDisciplineModel;
            if (sportDisciplineItem != null) {
                // Disciplines are compared by reference, so a different object with the same title
                // does not match the active discipline.
                result = ActiveSportDisciplineItem.Name == Resources.All || sportDisciplineItem == ActiveSportDisciplineItem;
                if (sportDisciplineItem.Sex == SexConvert.Man) {
                    IsVisibleM = result;

                }
            }
            return result;
        }

        /// <summary>
        /// Women's disciplines (Sex F) drive IsVisibleF. The last one tested wins.
        /// </summary>
        private bool OnFilterSportDisciplineItemsF(object obj) {
            var result = false;
            var sportDisciplineItem = obj as IDisciplineModel;
            if (sportDisciplineItem != null) {
                // When several women's disciplines are tested in turn, IsVisibleF ends up as the
                // result for whichever one was tested last.
                result = ActiveSportDisciplineItem.Name == Resources.All || sportDisciplineItem == ActiveSportDisciplineItem;
                if (sportDisciplineItem.Sex == SexConvert.Woman) {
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

        /// <summary>
        /// Results is not cleared here. It is rebuilt by the next RefreshResults, which runs from
        /// the selection setters during Refresh.
        /// </summary>
        public override void ClearCollections() {
            SexItems.Clear();
            AgeItems.Clear();
            SportDisciplineItems.Clear();
        }

        /// <summary>
        /// Setting the property, not the field, is what triggers the rebuild.
        /// </summary>
        private void ClickAge(IAgeModel item) {
            ActiveAgeItemModel = item;
        }

        /// <summary>
        /// Sets GroupSexItem, so the change rebuilds Results through OnGroupSexItemChanged.
        /// </summary>
        private void ClickSex(ISexModel item) {
            GroupSexItem = item;
        }

        /// <summary>
        /// Passing the "all" discipline entry lifts the discipline filter, because RefreshResults
        /// tests its Name against Resources.All.
        /// </summary>
        private void ClickSportDiscipline(IDisciplineModel item) {
            ActiveSportDisciplineItem = item;
        }

        protected override void InternalInitialize() {
        }

        /// <summary>
        /// Sex items are refreshed before disciplines. When RefreshDisciplineItems sets the active
        /// discipline last, GroupSexItem is already set, so that final rebuild runs with every
        /// filter in place.
        /// </summary>
        public override void Refresh() {
            // The lists are emptied first, so each refresh has its "all" items once.
            ClearCollections();
            RefreshSexItems();
            RefreshDisciplineItems();
        }

        private void RefreshDisciplineItems() {
            // Reads Fights without a null check. A parent FightTeamActivityViewModel must exist
            // when Refresh runs.
            var fights = ParentUntil<FightTeamActivityViewModel>().Fights;

            // Added first, so ResetActiveGroup's FirstOrDefault on this list returns this "all"
            // entry.
            IDisciplineModel allDisciplines = new DisciplineModel { Name = Resources.All };
            SportDisciplineItems.Add(allDisciplines);
            // Each discipline with fights once.
            var disciplines = fights.Select(f => f.Discipline).Where(d => d != null).Distinct();
            // Disciplines keep the order in which they first appear in the fights. Distinct uses
            // the disciplines' own equality.
            disciplines.ForEach(sd => SportDisciplineItems.Add(sd));
            // A new "all" object is made on each call, so it always differs from the previous
            // value. The setter therefore fires and Results is rebuilt.
            ActiveSportDisciplineItem = allDisciplines;

        }

        private void RefreshResults() {
            // Rebuilds Results from the places and points the ranking gave the teams of the
            // disciplines that pass the filters. The collection is cleared and refilled, not
            // replaced, so bindings to Results keep working.
            var parent = ParentViewModel;
            // Without an active discipline or sex choice, the filters below cannot be evaluated.
            // Results is left as it was, not cleared.
            if (parent == null || ActiveSportDisciplineItem == null || GroupSexItem == null)
                return;
            // Example: teams placed 1 in "B", 1 in "A" and 2 in "A" come out as 1 A, 1 B, 2 A.
            // Team disciplines with a PlaceFrom of zero or less, or with no discipline, are
            // skipped.
            var ranks = from t in parent.Teams
                        from td in t.TeamDisciplines
                        let d = td.Discipline
                        where td.PlaceFrom > 0 && d != null
                        where ActiveSportDisciplineItem.Name == Resources.All || d == ActiveSportDisciplineItem
                        where GroupSexItem.Name == Resources.All || d.Sex == GroupSexItem.Id
                        where ActiveAgeItemModel == null || ActiveAgeItemModel == _allAges || d.AgeModel == ActiveAgeItemModel
                        orderby td.PlaceFrom, d.Title
                        select new RankModel { Discipline = d, TeamModel = t, PlaceFrom = td.PlaceFrom, PlaceTo = td.PlaceTo, Points = (int)td.Points };
            // The query is deferred, so it is evaluated during the loop, after the clear. The
            // parent's teams are read at that moment.
            Results.Clear();
            foreach (var r in ranks)
                Results.Add(r);
        }

        /// <summary>
        /// Sex ids are M for men, F for women and none for all. The filters below test for M and
        /// F. Items are appended, so repeated calls add duplicates.
        /// </summary>
        private void RefreshSexItems() {
            // These Ids are the same SexConvert values that the filters and the discipline Sex
            // comparison test against.
            ISexModel sexM = new SexModel { Id = SexConvert.Man, Name = Resources.Men };
            ISexModel sexF = new SexModel { Id = SexConvert.Woman, Name = Resources.Women };
            ISexModel sexA = new SexModel { Name = Resources.All };
            SexItems.Add(sexM);
            SexItems.Add(sexF);
            SexItems.Add(sexA);
            // This assignment triggers RefreshResults before the discipline list is rebuilt. On
            // the first Refresh no discipline is active yet, so it returns early. On later calls
            // the earlier discipline is still set, so Results is rebuilt here and again when the
            // discipline list is reset.
            GroupSexItem = sexA;
            // A fresh object on each call. An ActiveAgeItemModel that still holds the previous
            // all-ages entry no longer equals _allAges, so the age filter then compares each
            // discipline's AgeModel with it.
            _allAges = new AgeModel {
                Name = Resources.All
            };

            // This is the only age entry added here, so after Refresh AgeItems holds just the
            // all-ages item.
            AgeItems.Add(_allAges);
        }

        private void ResetActiveGroup() {
            // After a Refresh this is the all-ages entry. On an empty list it is null, which the
            // age filter treats as all ages.
            ActiveAgeItemModel = AgeItems.FirstOrDefault();
            // This is the "all" discipline entry after RefreshDisciplineItems. If the list is
            // empty, it is null and RefreshResults does nothing.
            ActiveSportDisciplineItem = SportDisciplineItems.FirstOrDefault();
            // Found by Name rather than by position, because the "all" sex entry is added third.
            GroupSexItem = SexItems.Where(s => s.Name == Resources.All).FirstOrDefault();
        }

        private void RestoreState() {
            // SelectedIndex is restored before the selections, and its setter triggers no rebuild.
            SelectedIndex = _state.SelectedIndex;
            ActiveAgeItemModel = _state.AgeItemModel;
            ActiveSportDisciplineItem = _state.SportDisciplineItemModel;
            GroupAgeItem = _state.GroupAgeItem;
            // Each of the four model setters rebuilds Results only when its value actually
            // changes, so a restore can rebuild it up to four times. A saved null sex or
            // discipline makes those rebuilds return early.
            GroupSexItem = _state.GroupSexItem;
        }

        private void SaveState() {
            // Copies references only. Entries later replaced by Refresh are restored as the older
            // objects.
            _state.SelectedIndex = SelectedIndex;
            _state.AgeItemModel = ActiveAgeItemModel;
            _state.SportDisciplineItemModel = ActiveSportDisciplineItem;
            _state.GroupAgeItem = GroupAgeItem;
            _state.GroupSexItem = GroupSexItem;
        }

        #endregion

    }
}
