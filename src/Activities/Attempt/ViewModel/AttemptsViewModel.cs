/*
 * Turns the parent activity's teams, attempts and disciplines into a grid of attempt rows and two
 * discipline lists split by sex. Choosing a discipline builds one AttemptRow per matching team
 * entry, a ListCollectionView over those rows, and a column set sized to the longest attempt
 * matrix. Change handlers watch the row collection, each row's inner Attempts collection and each
 * row's TeamDisciplines property. They gather age categories into the disciplines' AgeModels and
 * into AgeItems, then refresh both discipline views, whose filters read the active age.
 * AttemptsProxy.Data carries the row count, and ClearAttempts resets it to 0 together with the
 * view.
 */
using GaldeDex.Activities.Attempt.Model;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Activities.Generic.ViewModel;
using GaldeDex.Activities.ViewModel;
using GaldeDex.Data;
using GaldeDex.DataObjects.Model;
using GaldeDex.Helpers;
using GaldeDex.Properties;
using GaldeDex.MVVM;
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using Xceed.Wpf.DataGrid;
using DevExpress.Mvvm.Native;

namespace GaldeDex.Activities.Attempt.ViewModel
{
    /// <summary>
    /// View model for the attempts screen. It lists attempt rows for the chosen discipline, splits
    /// disciplines into two lists by sex, filters both by the active age category, and builds
    /// grid columns from the rows' attempts. Only the age category is
    /// carried across a close and reopen, through SaveState and RestoreState.
    /// </summary>
    public sealed class AttemptsViewModel : SubDocumentViewModel, ISubDocumentViewModel<AttemptActivityViewModel>, ISupportParentViewModel, INotifyPropertyChanged, IDisciplineViewModel
    {
        /// <summary>
        /// The constructor builds the collections, the command and the proxy through Init; the row
        /// collection itself is assigned separately, in InternalInitialize.
        /// </summary>
        public AttemptsViewModel()
        {
            Init();
        }

        #region Init

        private void Init()
        {
            try
            {
                // Columns must exist before the first ResetColumns call, because that call clears
                // it and then fills it.
                Columns = new ObservableCollection<ColumnBase>();
                ClickSportDisciplineCommand = new DelegateCommand<IDisciplineModel>(ClickSportDiscipline);

                AttemptsProxy = new AnyBindingProxy<int>();
                // AgeItems is assigned after Columns and AttemptsProxy because its setter calls
                // ResetColumns, which clears Columns and writes AttemptsProxy.Data through
                // ClearAttempts. With no discipline selected at this point, that call leaves only
                // the three fixed columns.
                AgeItems = new ObservableCollection<IAgeModel>();
                AttemptsProxy.PropertyChanged += AttemptsProxy_PropertyChanged;

                ResetColumns();

                // The two deferred actions wrap RefreshAttempts and ResetColumns;
                // DeferRefreshAttempts and DeferResetColumns return the IDisposable that their
                // Defer call gives back.
                _refreshAttempts = new DeferredAction(true, RefreshAttempts);
                _resetColumns = new DeferredAction(true, ResetColumns);
            }
            catch { throw; }
        }

        #endregion

        /// <summary>
        /// Snapshot written by SaveState when the view model is destroyed and read by RestoreState
        /// on activation; RestoreState uses only the age's Id to find a matching entry in the
        /// current AgeItems.
        /// </summary>
        private class State
        {
            internal IAgeModel AgeItemModel;
            internal IDisciplineModel SportDisciplineItemModel;
        }

        /// <summary>
        /// Null until the first SaveState; while it is null, RestoreState sets the active age to
        /// null.
        /// </summary>
        private State _state;
        private IDeferrable _refreshAttempts;
        private IDeferrable _resetColumns;

        /// <summary>
        /// Created in Init with ClickSportDiscipline as its action, so a click selects a discipline
        /// and, if that discipline differs from the current one, rebuilds the rows.
        /// </summary>
        public ICommand ClickSportDisciplineCommand { get; set; }

        /// <summary>
        /// Active age category for both discipline filters. RestoreState assigns it by looking up
        /// an Id in AgeItems, and RefreshDisciplineItems clears it before it rebuilds the lists.
        /// </summary>
        public IAgeModel ActiveAgeItemModel
        {
            get
            {
                try { return GetValue<IAgeModel>(); }
                catch { throw; }
            }
            set
            {
                try
                {
                    var old = GetValue<IAgeModel>();
                    // Assigning the same reference is a no-op, so the lists are not refreshed.
                    if (old == value)
                        return;

                    SetValue(value);
                    // The refresh runs after the value is stored, because the filters read
                    // ActiveAgeItemModel while the views refresh.
                    OnActiveAgeItemModelChanged(old);
                }
                catch { throw; }
            }
        }

        /// <summary>
        /// Holds the current grid item; setting it triggers no other work.
        /// </summary>
        public object ActiveAttempt
        {
            get
            {
                try { return GetValue<object>(); }
                catch { throw; }
            }
            set
            {
                try
                {
                    if (GetValue<object>() == value)
                        return;
                    SetValue(value);
                }
                catch { throw; }
            }
        }

        /// <summary>
        /// Holds in Data the number of rows that the attempts view yields. ClearAttempts writes 0,
        /// while RefreshAttempts, RefreshDisciplineItems and ResetActiveSportDisciplineItem write
        /// the count from AttemptsView, or 0 when there is no view.
        /// </summary>
        private AnyBindingProxy<int> AttemptsProxy
        {
            get
            {
                try { return GetValue<AnyBindingProxy<int>>(); }
                catch { throw; }
            }
            set
            {
                try
                {
                    var old = GetValue<AnyBindingProxy<int>>();
                    if (old == value)
                        return;

                    SetValue(value);

                }
                catch { throw; }
            }
        }

        /// <summary>
        /// Selected discipline. A new reference rebuilds Attempts, the columns, the attempts view
        /// and AgeItems through ResetActiveSportDisciplineItem. Assigning null keeps the old rows
        /// in Attempts but drops the view and empties the age list.
        /// </summary>
        public IDisciplineModel ActiveSportDisciplineItem
        {
            get
            {
                try { return GetValue<IDisciplineModel>(); }
                catch { throw; }
            }
            set
            {
                try
                {
                    var old = GetValue<IDisciplineModel>();
                    if (old == value)
                        return;

                    SetValue(value);
                    OnActiveSportDisciplineItemChanged();
                }
                catch { throw; }
            }
        }

        /// <summary>
        /// Ages offered for filtering. The handlers and ResetActiveSportDisciplineItem always clear
        /// and refill, or merge into, the same collection, so the setter's ResetColumns runs only
        /// when a new collection is assigned, as in Init.
        /// </summary>
        public ObservableCollection<IAgeModel> AgeItems
        {
            get
            {
                try { return GetValue<ObservableCollection<IAgeModel>>(); }
                catch { throw; }
            }
            set
            {
                try
                {
                    if (GetValue<ObservableCollection<IAgeModel>>() == value)
                        return;

                    SetValue(value);

                    // Besides rebuilding the columns, ResetColumns sets AttemptsView to null and
                    // zeroes the row count through ClearAttempts.
                    ResetColumns();
                }
                catch { throw; }
            }
        }

        /// <summary>
        /// Rows of the grid. Replacing the collection moves the CollectionChanged subscription to
        /// the new one and builds a fresh AttemptsView over it in OnAttemptsChanged.
        /// </summary>
        public ObservableCollection<IAttemptRow> Attempts
        {
            get
            {
                try { return GetValue<ObservableCollection<IAttemptRow>>(); }
                catch { throw; }
            }
            set
            {
                try
                {
                    var old = GetValue<ObservableCollection<IAttemptRow>>();
                    if (old == value)
                        return;

                    SetValue(value);
                    OnAttemptsChanged(old);
                }
                catch { throw; }
            }
        }

        /// <summary>
        /// View over Attempts that is used for counting rows and for collecting age categories; no
        /// filter is set on it here. ResetColumns sets it to null, so any code that calls
        /// ResetColumns must build the view again afterwards, as ResetActiveSportDisciplineItem
        /// does.
        /// </summary>
        public ListCollectionView AttemptsView
        {
            get
            {
                try { return GetValue<ListCollectionView>(); }
                catch { throw; }
            }
            set
            {
                try
                {
                    if (GetValue<ListCollectionView>() == value)
                        return;
                    SetValue(value);
                }
                catch { throw; }
            }
        }

        /// <summary>
        /// Grid columns, rebuilt in place by ResetColumns: three fixed columns first, then one
        /// column per attempt index.
        /// </summary>
        public ObservableCollection<ColumnBase> Columns
        {
            get
            {
                try { return GetValue<ObservableCollection<ColumnBase>>(); }
                catch { throw; }
            }
            set
            {
                try
                {
                    if (GetValue<ObservableCollection<ColumnBase>>() == value)
                        return;
                    SetValue(value);
                }
                catch { throw; }
            }
        }

        /// <summary>
        /// Resolved on each read through ParentUntil rather than stored. Refresh and
        /// ResetActiveSportDisciplineItem read its SportDisciplineItems, Teams and Attempts.
        /// </summary>
        public AttemptActivityViewModel ParentViewModel
        {
            get
            {
                try { return ParentUntil<AttemptActivityViewModel>(); }
                catch { throw; }
            }
        }

        /// <summary>
        /// Full discipline list, taken from the parent in Refresh. A different reference rebuilds
        /// both sex-split views and clears the age and discipline selections through
        /// RefreshDisciplineItems; the same reference leaves everything as it is.
        /// </summary>
        public ObservableCollection<IDisciplineModel> SportDisciplineItems
        {
            get
            {
                try { return GetValue<ObservableCollection<IDisciplineModel>>(); }
                catch { throw; }
            }
            set
            {
                try
                {
                    if (GetValue<ObservableCollection<IDisciplineModel>>() == value)
                        return;
                    SetValue(value);
                    RefreshDisciplineItems();
                }
                catch { throw; }
            }
        }

        /// <summary>
        /// View of the disciplines that are not for women. The setter attaches
        /// OnFilterSportDisciplineItemsM before storing the view, so the list is already filtered
        /// when bindings see it; a null value is stored without a filter.
        /// </summary>
        public ListCollectionView SportDisciplineItemsViewM
        {
            get
            {
                try { return GetValue<ListCollectionView>(); }
                catch { throw; }
            }
            set
            {
                try
                {
                    if (GetValue<ListCollectionView>() == value)
                        return;
                    if (value != null)
                        value.Filter = OnFilterSportDisciplineItemsM;
                    SetValue(value);
                }
                catch { throw; }
            }
        }

        /// <summary>
        /// Women's counterpart of SportDisciplineItemsViewM, with OnFilterSportDisciplineItemsF
        /// attached in the same way before the view is stored.
        /// </summary>
        public ListCollectionView SportDisciplineItemsViewF
        {
            get
            {
                try { return GetValue<ListCollectionView>(); }
                catch { throw; }
            }
            set
            {
                try
                {
                    if (GetValue<ListCollectionView>() == value)
                        return;
                    if (value != null)
                        value.Filter = OnFilterSportDisciplineItemsF;
                    SetValue(value);
                }
                catch { throw; }
            }
        }

        /// <summary>
        /// Handler for each row's own Attempts collection, attached in Attempts_CollectionChanged.
        /// It moves Attempt_PropertyChanged from the removed items to the added ones and then
        /// recomputes the age categories. Nothing happens without a selected discipline or an
        /// attempts view.
        /// </summary>
        private void Attempt_Attempts_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            try
            {
                if (ActiveSportDisciplineItem == null || AttemptsView == null)
                    return;

                // The three known discipline types take the same steps; any other value throws
                // ArgumentException.
                switch (ActiveSportDisciplineItem.SportDisciplineType)
                {
                    case eSportDisciplineType.Team:
                        if(e.OldItems != null)
                            foreach (AttemptRow old in e.OldItems)
                                old.PropertyChanged -= Attempt_PropertyChanged;
                        if (e.NewItems != null)
                            foreach (AttemptRow a in e.NewItems)
                                a.PropertyChanged += Attempt_PropertyChanged;

                        // For each discipline, this collects the distinct age categories of the
                        // team-discipline entries in the shown rows whose SportDisciplines contain
                        // that discipline. Each category is merged into that discipline's
                        // AgeModels, matching on Id, Name and Abbreviation. Distinct compares the
                        // age objects themselves, so two instances with the same Id both reach
                        // Merge, and the comparer treats them as one only when Name and
                        // Abbreviation also agree. Entries are only merged in here, never removed.
                        SportDisciplineItems.ForEach(i =>
                            AttemptsView.Cast<IAttemptRow>()
                            .SelectMany(a => a.TeamDisciplines)
                            .Where(td => td.Value != null && !td.Value.SportDisciplines.IsNullOrEmpty() && td.Value.SportDisciplines.Contains(i))
                            .Select(td => td.Value.AgeCategory)
                            .Distinct()
                            .ForEach(a => i.AgeModels.Merge(a, (a1, a2) => a1.Id == a2.Id && a1.Name == a2.Name && a1.Abbreviation == a2.Abbreviation))
                        );
                        // AgeItems becomes the union of all disciplines' AgeModels, with one entry
                        // per Id in the order first seen. Example: D1 has ages with Id 1 and 2 and
                        // D2 has Id 2 and 3, so AgeItems gets D1's age 1, D1's age 2 and D2's age
                        // 3.
                        AgeItems.Clear();
                        AgeItems.AddRange(SportDisciplineItems.SelectMany(sd => sd.AgeModels).GroupBy(age => age.Id).Select(g => g.First()));
                        // Both discipline views refresh so that their filters run again against
                        // the updated AgeModels and the active age.
                        SportDisciplineItemsViewM.Refresh();
                        SportDisciplineItemsViewF.Refresh();
                        break;
                    case eSportDisciplineType.Normal:
                        if (e.OldItems != null)
                            foreach (AttemptRow old in e.OldItems)
                                old.PropertyChanged -= Attempt_PropertyChanged;
                        if (e.NewItems != null)
                            foreach (AttemptRow a in e.NewItems)
                                a.PropertyChanged += Attempt_PropertyChanged;

                        SportDisciplineItems.ForEach(i =>
                            AttemptsView.Cast<IAttemptRow>()
                            .SelectMany(a => a.TeamDisciplines)
                            .Where(td => td.Value != null && !td.Value.SportDisciplines.IsNullOrEmpty() && td.Value.SportDisciplines.Contains(i))
                            .Select(td => td.Value.AgeCategory)
                            .Distinct()
                            .ForEach(a => i.AgeModels.Merge(a, (a1, a2) => a1.Id == a2.Id && a1.Name == a2.Name && a1.Abbreviation == a2.Abbreviation))
                        );
                        AgeItems.Clear();
                        AgeItems.AddRange(SportDisciplineItems.SelectMany(sd => sd.AgeModels).GroupBy(age => age.Id).Select(g => g.First()));
                        SportDisciplineItemsViewM.Refresh();
                        SportDisciplineItemsViewF.Refresh();
                        break;
                    case eSportDisciplineType.Weight:
                        if (e.OldItems != null)
                        foreach (AttemptRow old in e.OldItems)
                            old.PropertyChanged -= Attempt_PropertyChanged;
                        if (e.NewItems != null)
                        foreach (AttemptRow a in e.NewItems)
                            a.PropertyChanged += Attempt_PropertyChanged;

                        SportDisciplineItems.ForEach(i =>
                            AttemptsView.Cast<IAttemptRow>()
                            .SelectMany(a => a.TeamDisciplines)
                            .Where(td => td.Value != null && !td.Value.SportDisciplines.IsNullOrEmpty() && td.Value.SportDisciplines.Contains(i))
                            .Select(td => td.Value.AgeCategory)
                            .Distinct()
                            .ForEach(a => i.AgeModels.Merge(a, (a1, a2) => a1.Id == a2.Id && a1.Name == a2.Name && a1.Abbreviation == a2.Abbreviation))
                        );
                        AgeItems.Clear();
                        AgeItems.AddRange(SportDisciplineItems.SelectMany(sd => sd.AgeModels).GroupBy(age => age.Id).Select(g => g.First()));
                        SportDisciplineItemsViewM.Refresh();
                        SportDisciplineItemsViewF.Refresh();

                        break;
                    default:
                        throw new ArgumentException("Invalid SportDisciplineType");
                }

            }
            catch { throw; }
        }

        /// <summary>
        /// Per-row property handler. Only a TeamDisciplines change counts, because the age
        /// categories come from that property, and a sender that is not an AttemptRow is ignored.
        /// The recomputation then reads every row in AttemptsView, not just the sender.
        /// </summary>
        private void Attempt_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (ActiveSportDisciplineItem == null || AttemptsView == null)
                    return;

                if (!e.PropertyName.Equals("TeamDisciplines"))
                    return;

                var ar = sender as AttemptRow;

                if (ar == null)
                    return;

                // Each known type runs the same age merge and list refresh as
                // Attempt_Attempts_CollectionChanged; an unknown type throws ArgumentException.
                switch (ActiveSportDisciplineItem.SportDisciplineType)
                {
                    case eSportDisciplineType.Team:
                        SportDisciplineItems.ForEach(i =>
                            AttemptsView.Cast<IAttemptRow>()
                            .SelectMany(a => a.TeamDisciplines)
                            .Where(td => td.Value != null && !td.Value.SportDisciplines.IsNullOrEmpty() && td.Value.SportDisciplines.Contains(i))
                            .Select(td => td.Value.AgeCategory)
                            .Distinct()
                            .ForEach(a => i.AgeModels.Merge(a, (a1, a2) => a1.Id == a2.Id && a1.Name == a2.Name && a1.Abbreviation == a2.Abbreviation))
                        );
                        AgeItems.Clear();                      
                        AgeItems.AddRange(SportDisciplineItems.SelectMany(sd => sd.AgeModels).GroupBy(age => age.Id).Select(g => g.First()));
                        SportDisciplineItemsViewM.Refresh();
                        SportDisciplineItemsViewF.Refresh();
                        break;
                    case eSportDisciplineType.Normal:
                        SportDisciplineItems.ForEach(i =>
                            AttemptsView.Cast<IAttemptRow>()
                            .SelectMany(a => a.TeamDisciplines)
                            .Where(td => td.Value != null && !td.Value.SportDisciplines.IsNullOrEmpty() && td.Value.SportDisciplines.Contains(i))
                            .Select(td => td.Value.AgeCategory)
                            .Distinct()
                            .ForEach(a => i.AgeModels.Merge(a, (a1, a2) => a1.Id == a2.Id && a1.Name == a2.Name && a1.Abbreviation == a2.Abbreviation))
                        );
                        AgeItems.Clear();
                        AgeItems.AddRange(SportDisciplineItems.SelectMany(sd => sd.AgeModels).GroupBy(age => age.Id).Select(g => g.First()));
                        SportDisciplineItemsViewM.Refresh();
                        SportDisciplineItemsViewF.Refresh();
                        break;
                    case eSportDisciplineType.Weight:
                        SportDisciplineItems.ForEach(i =>
                            AttemptsView.Cast<IAttemptRow>()
                            .SelectMany(a => a.TeamDisciplines)
                            .Where(td => td.Value != null && !td.Value.SportDisciplines.IsNullOrEmpty() && td.Value.SportDisciplines.Contains(i))
                            .Select(td => td.Value.AgeCategory)
                            .Distinct()
                            .ForEach(a => i.AgeModels.Merge(a, (a1, a2) => a1.Id == a2.Id && a1.Name == a2.Name && a1.Abbreviation == a2.Abbreviation))
                        );
                        AgeItems.Clear();
                        AgeItems.AddRange(SportDisciplineItems.SelectMany(sd => sd.AgeModels).GroupBy(age => age.Id).Select(g => g.First()));
                        SportDisciplineItemsViewM.Refresh();
                        SportDisciplineItemsViewF.Refresh();

                        break;
                    default:
                        throw new ArgumentException("Invalid SportDisciplineType");
                }
            }
            catch { throw; }
        }


        /// <summary>
        /// Handler for the outer row collection. The inner Attempts subscriptions follow the rows:
        /// each removed item, cast to IAttemptRow, loses Attempt_Attempts_CollectionChanged and
        /// each added item gains it.
        /// </summary>
        private void Attempts_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            try
            {
                if (e.OldItems != null)
                    foreach (var a in e.OldItems)
                        ((IAttemptRow)a).Attempts.CollectionChanged -= Attempt_Attempts_CollectionChanged;
                if (e.NewItems != null)
                    foreach (var a in e.NewItems)
                        ((IAttemptRow)a).Attempts.CollectionChanged += Attempt_Attempts_CollectionChanged;
                // Columns are rebuilt on every outer change, before the null check, so they
                // refresh even when no discipline is selected. ResetColumns also sets AttemptsView
                // to null through ClearAttempts, so the age lists below are then left as they are.
                ResetColumns();
                if (ActiveSportDisciplineItem == null || AttemptsView == null)
                    return;

                switch (ActiveSportDisciplineItem.SportDisciplineType)
                {
                    case eSportDisciplineType.Team:
                        SportDisciplineItems.ForEach(i =>
                            AttemptsView.Cast<IAttemptRow>()
                            .SelectMany(a => a.TeamDisciplines)
                            .Where(td => td.Value != null && !td.Value.SportDisciplines.IsNullOrEmpty() && td.Value.SportDisciplines.Contains(i))
                            .Select(td => td.Value.AgeCategory)
                            .Distinct()
                            .ForEach(a => i.AgeModels.Merge(a, (a1, a2) => a1.Id == a2.Id && a1.Name == a2.Name && a1.Abbreviation == a2.Abbreviation))
                        );
                        AgeItems.Clear();
                        AgeItems.AddRange(SportDisciplineItems.SelectMany(sd => sd.AgeModels).GroupBy(age => age.Id).Select(g => g.First()));
                        SportDisciplineItemsViewM.Refresh();
                        SportDisciplineItemsViewF.Refresh();
                        break;
                    case eSportDisciplineType.Normal:
                        SportDisciplineItems.ForEach(i =>
                            AttemptsView.Cast<IAttemptRow>()
                            .SelectMany(a => a.TeamDisciplines)
                            .Where(td => td.Value != null && !td.Value.SportDisciplines.IsNullOrEmpty() && td.Value.SportDisciplines.Contains(i))
                            .Select(td => td.Value.AgeCategory)
                            .Distinct()
                            .ForEach(a => i.AgeModels.Merge(a, (a1, a2) => a1.Id == a2.Id && a1.Name == a2.Name && a1.Abbreviation == a2.Abbreviation))
                        );
                        AgeItems.Clear();
                        AgeItems.AddRange(SportDisciplineItems.SelectMany(sd => sd.AgeModels).GroupBy(age => age.Id).Select(g => g.First()));
                        SportDisciplineItemsViewM.Refresh();
                        SportDisciplineItemsViewF.Refresh();
                        break;
                    case eSportDisciplineType.Weight:
                        SportDisciplineItems.ForEach(i =>
                            AttemptsView.Cast<IAttemptRow>()
                            .SelectMany(a => a.TeamDisciplines)
                            .Where(td => td.Value != null && !td.Value.SportDisciplines.IsNullOrEmpty() && td.Value.SportDisciplines.Contains(i))
                            .Select(td => td.Value.AgeCategory)
                            .Distinct()
                            .ForEach(a => i.AgeModels.Merge(a, (a1, a2) => a1.Id == a2.Id && a1.Name == a2.Name && a1.Abbreviation == a2.Abbreviation))
                        );
                        AgeItems.Clear();
                        AgeItems.AddRange(SportDisciplineItems.SelectMany(sd => sd.AgeModels).GroupBy(age => age.Id).Select(g => g.First()));
                        SportDisciplineItemsViewM.Refresh();
                        SportDisciplineItemsViewF.Refresh();

                        break;
                    default:
                        throw new ArgumentException("Invalid SportDisciplineType");
                }
            }
            catch { throw; }
        }

        private void AttemptsProxy_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Reapplies the saved age on activation. The age is looked up in the current AgeItems, so
        /// it takes effect only when that list already holds an entry with the saved Id.
        /// </summary>
        public override void OnActivate()
        {
            try { RestoreState(); }

            catch { throw; }
        }

        /// <summary>
        /// Both discipline lists are filtered by the age; the attempts shown stay as they are.
        /// </summary>
        private void OnActiveAgeItemModelChanged(IAgeModel oldAgeItemModel)
        {
            // The null-conditional calls let this run while the views are absent, as in the first
            // RefreshDisciplineItems call, which clears the age before any view has been built.
            try { SportDisciplineItemsViewM?.Refresh(); SportDisciplineItemsViewF?.Refresh(); }
            catch { throw; }
        }

        private void OnActiveSportDisciplineItemChanged()
        {
            try { ResetActiveSportDisciplineItem(); }
            catch { throw; }
        }

        /// <summary>
        /// Runs after the new collection is stored. The old collection loses
        /// Attempts_CollectionChanged, ClearAttempts zeroes the count and drops the old view, and a
        /// new view is then built over the new rows.
        /// </summary>
        private void OnAttemptsChanged(ObservableCollection<IAttemptRow> oldAttempts)
        {
            try
            {
                if (oldAttempts != null)
                    oldAttempts.CollectionChanged -= Attempts_CollectionChanged;
                ClearAttempts();
                if (Attempts != null)
                    Attempts.CollectionChanged += Attempts_CollectionChanged;
                // A null collection gives a null view, which stops the age step below.
                AttemptsView = Attempts == null ? null : new ListCollectionView(Attempts);

                // With a selected discipline, the age categories are gathered from the new rows in
                // the same way as in the other handlers.
                if (ActiveSportDisciplineItem == null || AttemptsView == null)
                    return;

                switch (ActiveSportDisciplineItem.SportDisciplineType)
                {
                    case eSportDisciplineType.Team:
                        SportDisciplineItems.ForEach(i =>
                            AttemptsView.Cast<IAttemptRow>()
                            .SelectMany(a => a.TeamDisciplines)
                            .Where(td => td.Value != null && !td.Value.SportDisciplines.IsNullOrEmpty() && td.Value.SportDisciplines.Contains(i))
                            .Select(td => td.Value.AgeCategory)
                            .Distinct()
                            .ForEach(a => i.AgeModels.Merge(a, (a1, a2) => a1.Id == a2.Id && a1.Name == a2.Name && a1.Abbreviation == a2.Abbreviation))
                        );
                        AgeItems.Clear();
                        AgeItems.AddRange(SportDisciplineItems.SelectMany(sd => sd.AgeModels).GroupBy(age => age.Id).Select(g => g.First()));
                        SportDisciplineItemsViewM.Refresh();
                        SportDisciplineItemsViewF.Refresh();
                        break;
                    case eSportDisciplineType.Normal:
                        SportDisciplineItems.ForEach(i =>
                            AttemptsView.Cast<IAttemptRow>()
                            .SelectMany(a => a.TeamDisciplines)
                            .Where(td => td.Value != null && !td.Value.SportDisciplines.IsNullOrEmpty() && td.Value.SportDisciplines.Contains(i))
                            .Select(td => td.Value.AgeCategory)
                            .Distinct()
                            .ForEach(a => i.AgeModels.Merge(a, (a1, a2) => a1.Id == a2.Id && a1.Name == a2.Name && a1.Abbreviation == a2.Abbreviation))
                        );
                        AgeItems.Clear();
                        AgeItems.AddRange(SportDisciplineItems.SelectMany(sd => sd.AgeModels).GroupBy(age => age.Id).Select(g => g.First()));
                        SportDisciplineItemsViewM.Refresh();
                        SportDisciplineItemsViewF.Refresh();
                        break;
                    case eSportDisciplineType.Weight:
                        SportDisciplineItems.ForEach(i =>
                            AttemptsView.Cast<IAttemptRow>()
                            .SelectMany(a => a.TeamDisciplines)
                            .Where(td => td.Value != null && !td.Value.SportDisciplines.IsNullOrEmpty() && td.Value.SportDisciplines.Contains(i))
                            .Select(td => td.Value.AgeCategory)
                            .Distinct()
                            .ForEach(a => i.AgeModels.Merge(a, (a1, a2) => a1.Id == a2.Id && a1.Name == a2.Name && a1.Abbreviation == a2.Abbreviation))
                        );
                        AgeItems.Clear();
                        AgeItems.AddRange(SportDisciplineItems.SelectMany(sd => sd.AgeModels).GroupBy(age => age.Id).Select(g => g.First()));
                        SportDisciplineItemsViewM.Refresh();
                        SportDisciplineItemsViewF.Refresh();

                        break;
                    default:
                        throw new ArgumentException("Invalid SportDisciplineType");
                }

            }
            catch { throw; }
        }

        /// <summary>
        /// Saves the active age and discipline so that the next OnActivate can restore the age.
        /// </summary>
        public override void OnDestroy()
        {
            try { SaveState(); }
            catch { throw; }
        }

        /// <summary>
        /// Filter for the first discipline list. Only IDisciplineModel items that are not for women
        /// pass. With no active age every such discipline passes. Otherwise a discipline
        /// passes when any of its AgeModels has the active age's Id.
        /// </summary>
        private bool OnFilterSportDisciplineItemsM(object obj)
        {
            try
            {

                if (!(obj is IDisciplineModel))
                    return false;

                var d = (IDisciplineModel)obj;

                if (d.Sex == SexConvert.Woman)
                    return false;

                if (ActiveAgeItemModel == null)
                    return true;


                // Example: with an active age of Id 3, a discipline whose AgeModels have Ids 1 and
                // 3 passes, and one with Ids 1 and 2 is hidden. AgeModels is read on each call, so
                // merges made by the change handlers change the result at the next view refresh.
                return d.AgeModels.Any(a => a.Id == ActiveAgeItemModel.Id);
            }
            catch
            {
                throw;
            }

        }

        /// <summary>
        /// Filter for the second discipline list. This is the same rule as the first list, but for
        /// the women's disciplines.
        /// </summary>
        private bool OnFilterSportDisciplineItemsF(object obj)
        {
            try
            {

                if (!(obj is IDisciplineModel))
                    return false;

                var d = (IDisciplineModel)obj;

                if (d.Sex != SexConvert.Woman)
                    return false;

                if (ActiveAgeItemModel == null)
                    return true;


                // Uses the same Id match as the first list, so one age can show disciplines in
                // both lists at once.
                return d.AgeModels.Any(a => a.Id == ActiveAgeItemModel.Id);
            }
            catch
            {
                throw;
            }

        }

        /// <summary>
        /// Drops the view, sets the row count to 0, and detaches Attempt_PropertyChanged from every
        /// row in the current Attempts; when Attempts is null, only the first two steps run.
        /// </summary>
        private void ClearAttempts()
        {
            AttemptsProxy.Data = 0;
            AttemptsView = null;
            if (Attempts == null)
                return;
            Attempts.ForEach(a => a.PropertyChanged -= Attempt_PropertyChanged);
        }

        /// <summary>
        /// Each assignment goes through its setter. Setting Attempts to null runs
        /// OnAttemptsChanged, which unsubscribes the old collection and clears the count. Setting
        /// SportDisciplineItems to null runs RefreshDisciplineItems, which leaves two empty
        /// discipline views, an empty AgeItems and no active age. Columns is emptied in place, so
        /// even the fixed columns are gone until ResetColumns runs again.
        /// </summary>
        public override void ClearCollections()
        {
            Columns.Clear();
            AttemptsView = null;
            Attempts = null;
            SportDisciplineItems = null;
        }

        /// <summary>
        /// Selecting the same discipline again does nothing, because the setter ignores an
        /// unchanged reference.
        /// </summary>
        private void ClickSportDiscipline(IDisciplineModel item)
        {
            try { ActiveSportDisciplineItem = item; }
            catch { throw; }
        }

        private IDisposable DeferRefreshAttempts()
        {
            try { return _refreshAttempts.Defer(); }
            catch { throw; }
        }

        private IDisposable DeferResetColumns()
        {
            try { return _resetColumns.Defer(); }
            catch { throw; }
        }

        /// <summary>
        /// Starts with an empty row collection, so OnAttemptsChanged subscribes to it and builds an
        /// empty AttemptsView; with no discipline selected, the age step is skipped.
        /// </summary>
        protected override void InternalInitialize()
        {
            try
            {
                Attempts = new ObservableCollection<IAttemptRow>();
            }
            catch { throw; }
        }

        /// <summary>
        /// Takes the parent's discipline list first, then refreshes the attempts. When the parent
        /// returns the same collection as before, the setter ignores it, so the discipline views
        /// and selections survive the refresh.
        /// </summary>
        public override void Refresh()
        {
            SportDisciplineItems = ParentViewModel.SportDisciplineItems;
            try { RefreshAttempts(); }
            catch { throw; }
        }

        /// <summary>
        /// Refreshes the attempts view and stores how many rows it yields. With a selected
        /// discipline, it also gathers the age categories again and refreshes both discipline
        /// views.
        /// </summary>
        private void RefreshAttempts()
        {
            try
            {
                     if (AttemptsView != null)
                    AttemptsView.Refresh();

                // The count is taken after the Refresh call, so it matches what the view yields
                // now.
                AttemptsProxy.Data = AttemptsView == null ? 0 : AttemptsView.Cast<IAttemptRow>().Count();

                if (ActiveSportDisciplineItem == null || AttemptsView == null)
                    return;

                switch (ActiveSportDisciplineItem.SportDisciplineType)
                {
                    case eSportDisciplineType.Team:
                        SportDisciplineItems.ForEach(i =>
                            AttemptsView.Cast<IAttemptRow>()
                            .SelectMany(a => a.TeamDisciplines)
                            .Where(td => td.Value != null && !td.Value.SportDisciplines.IsNullOrEmpty() && td.Value.SportDisciplines.Contains(i))
                            .Select(td => td.Value.AgeCategory)
                            .Distinct()
                            .ForEach(a => i.AgeModels.Merge(a, (a1, a2) => a1.Id == a2.Id && a1.Name == a2.Name && a1.Abbreviation == a2.Abbreviation))
                        );
                        AgeItems.Clear();
                        AgeItems.AddRange(SportDisciplineItems.SelectMany(sd => sd.AgeModels).GroupBy(age => age.Id).Select(g => g.First()));
                        SportDisciplineItemsViewM.Refresh();
                        SportDisciplineItemsViewF.Refresh();

                        break;
                    case eSportDisciplineType.Normal:
                        SportDisciplineItems.ForEach(i =>
                            AttemptsView.Cast<IAttemptRow>()
                            .SelectMany(a => a.TeamDisciplines)
                            .Where(td => td.Value != null && !td.Value.SportDisciplines.IsNullOrEmpty() && td.Value.SportDisciplines.Contains(i))
                            .Select(td => td.Value.AgeCategory)
                            .Distinct()
                            .ForEach(a => i.AgeModels.Merge(a, (a1, a2) => a1.Id == a2.Id && a1.Name == a2.Name && a1.Abbreviation == a2.Abbreviation))
                        );
                        AgeItems.Clear();
                        AgeItems.AddRange(SportDisciplineItems.SelectMany(sd => sd.AgeModels).GroupBy(age => age.Id).Select(g => g.First()));
                        SportDisciplineItemsViewM.Refresh();
                        SportDisciplineItemsViewF.Refresh();
                        break;
                    case eSportDisciplineType.Weight:
                        SportDisciplineItems.ForEach(i =>
                            AttemptsView.Cast<IAttemptRow>()
                            .SelectMany(a => a.TeamDisciplines)
                            .Where(td => td.Value != null && !td.Value.SportDisciplines.IsNullOrEmpty() && td.Value.SportDisciplines.Contains(i))
                            .Select(td => td.Value.AgeCategory)
                            .Distinct()
                            .ForEach(a => i.AgeModels.Merge(a, (a1, a2) => a1.Id == a2.Id && a1.Name == a2.Name && a1.Abbreviation == a2.Abbreviation))
                        );
                        AgeItems.Clear();
                        AgeItems.AddRange(SportDisciplineItems.SelectMany(sd => sd.AgeModels).GroupBy(age => age.Id).Select(g => g.First()));
                        SportDisciplineItemsViewM.Refresh();
                        SportDisciplineItemsViewF.Refresh();

                        break;
                    default:
                        throw new ArgumentException("Invalid SportDisciplineType");
                }
            }
            catch { throw; }
        }

        /// <summary>
        /// Rebuilds both discipline views from SportDisciplineItems. The active age is cleared
        /// first, and both views are set to null before new ones are made, so the age change
        /// refreshes only the old views.
        /// </summary>
        private void RefreshDisciplineItems()
        {
            try
            {
                // Both flags are fixed at true here, so both views are always built.
                var modelR = true;
                var femaleR = true;

                ActiveAgeItemModel = null;
                SportDisciplineItemsViewM = null;
                SportDisciplineItemsViewF = null;

                // With no disciplines, both lists become empty views, the row count is 0, AgeItems
                // is emptied and the attempts view is dropped; Attempts and the selected
                // discipline stay as they are.
                if ((SportDisciplineItems == null) || !SportDisciplineItems.Any())
                {
                    if (modelR)
                        SportDisciplineItemsViewM = new ListCollectionView(new List<IDisciplineModel>());
                    if (femaleR)
                        SportDisciplineItemsViewF = new ListCollectionView(new List<IDisciplineModel>());
                    AttemptsProxy.Data = 0;
                    AgeItems.Clear();
                    AttemptsView = null;
                    return;
                }

                // Each view wraps a list copied from SportDisciplineItems, so later additions to
                // that collection reach the views only through another RefreshDisciplineItems. The
                // items are split by sex here, and the filters attached by the setters check sex
                // again before they check the active age.
                if (modelR)
                    SportDisciplineItemsViewM = new ListCollectionView(SportDisciplineItems.Where(d => d.Sex != SexConvert.Woman).ToList());

                if (femaleR)
                    SportDisciplineItemsViewF = new ListCollectionView(SportDisciplineItems.Where(d => d.Sex == SexConvert.Woman).ToList());

                AttemptsProxy.Data = AttemptsView == null ? 0 : AttemptsView.Cast<IAttemptRow>().Count();

                // With both flags true this assigns null. When a discipline was selected, its
                // setter then runs ResetActiveSportDisciplineItem, which drops the attempts view,
                // empties AgeItems and sets the row count to 0.
                ActiveSportDisciplineItem = (!modelR && !femaleR) ? SportDisciplineItems.FirstOrDefault() : null;

                if (ActiveSportDisciplineItem == null || AttemptsView == null)
                    return;

                switch (ActiveSportDisciplineItem.SportDisciplineType)
                {
                    case eSportDisciplineType.Team:
                        SportDisciplineItems.ForEach(i =>
                            AttemptsView.Cast<IAttemptRow>()
                            .SelectMany(a => a.TeamDisciplines)
                            .Where(td => td.Value != null && !td.Value.SportDisciplines.IsNullOrEmpty() && td.Value.SportDisciplines.Contains(i))
                            .Select(td => td.Value.AgeCategory)
                            .Distinct()
                            .ForEach(a => i.AgeModels.Merge(a, (a1, a2) => a1.Id == a2.Id && a1.Name == a2.Name && a1.Abbreviation == a2.Abbreviation))
                        );
                        AgeItems.Clear();
                        AgeItems.AddRange(SportDisciplineItems.SelectMany(sd => sd.AgeModels).GroupBy(age => age.Id).Select(g => g.First()));
                        SportDisciplineItemsViewM.Refresh();
                        SportDisciplineItemsViewF.Refresh();
                        break;
                    case eSportDisciplineType.Normal:
                        SportDisciplineItems.ForEach(i =>
                            AttemptsView.Cast<IAttemptRow>()
                            .SelectMany(a => a.TeamDisciplines)
                            .Where(td => td.Value != null && !td.Value.SportDisciplines.IsNullOrEmpty() && td.Value.SportDisciplines.Contains(i))
                            .Select(td => td.Value.AgeCategory)
                            .Distinct()
                            .ForEach(a => i.AgeModels.Merge(a, (a1, a2) => a1.Id == a2.Id && a1.Name == a2.Name && a1.Abbreviation == a2.Abbreviation))
                        );
                        AgeItems.Clear();
                        AgeItems.AddRange(SportDisciplineItems.SelectMany(sd => sd.AgeModels).GroupBy(age => age.Id).Select(g => g.First()));
                        SportDisciplineItemsViewM.Refresh();
                        SportDisciplineItemsViewF.Refresh();

                        break;
                    case eSportDisciplineType.Weight:
                        SportDisciplineItems.ForEach(i =>
                            AttemptsView.Cast<IAttemptRow>()
                            .SelectMany(a => a.TeamDisciplines)
                            .Where(td => td.Value != null && !td.Value.SportDisciplines.IsNullOrEmpty() && td.Value.SportDisciplines.Contains(i))
                            .Select(td => td.Value.AgeCategory)
                            .Distinct()
                            .ForEach(a => i.AgeModels.Merge(a, (a1, a2) => a1.Id == a2.Id && a1.Name == a2.Name && a1.Abbreviation == a2.Abbreviation))
                        );
                        AgeItems.Clear();
                        AgeItems.AddRange(SportDisciplineItems.SelectMany(sd => sd.AgeModels).GroupBy(age => age.Id).Select(g => g.First()));
                        SportDisciplineItemsViewM.Refresh();
                        SportDisciplineItemsViewF.Refresh();

                        break;
                    default:
                        throw new ArgumentException("Invalid SportDisciplineType");
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Builds the rows, the columns, the view and the age list for the selected discipline, and
        /// points each discipline list at the selection.
        /// </summary>
        private void ResetActiveSportDisciplineItem()
        {
            try
            {
                // The rows are the team entries of the selected discipline, each with its attempts;
                // the columns follow them.
                if (ActiveSportDisciplineItem != null)
                {
                    // Makes one row for each team-discipline entry, across the parent's teams,
                    // whose DisciplineId equals the selected discipline's Id. Each AttemptRow
                    // receives that entry and the parent's attempts with the same TeamId and
                    // DisciplineId. Example: two teams entered in discipline 7 give two rows, each
                    // holding only that team's attempts in discipline 7. The new collection always
                    // differs from the old one, so OnAttemptsChanged runs.
                    Attempts = new ObservableCollection<IAttemptRow>(ParentViewModel.Teams
                        .SelectMany(t => t.TeamDisciplines)
                        .Where(td => td.DisciplineId == ActiveSportDisciplineItem.Id)
                        .Select(td => new AttemptRow(td, ParentViewModel.Attempts.Where(a => a.TeamId == td.TeamId && a.DisciplineId == td.DisciplineId))));
                    // Columns must follow the new rows. ResetColumns also sets AttemptsView to
                    // null, which is why the view is built again on the next line.
                    ResetColumns();
                }
                AttemptsView = ActiveSportDisciplineItem == null ? null : new ListCollectionView(Attempts);
                // AgeItems is emptied even without a selection, so it stays empty until a
                // discipline is selected or another handler refills it.
                AgeItems.Clear();
                // Takes the team entries of the rows, which are linked to the
                // selected discipline's Id. Each row's age category is merged into AgeItems, and
                // an entry is added only when no existing one matches on Id, Name and
                // Abbreviation.
                if(ActiveSportDisciplineItem != null)
                foreach (var item in Attempts.Select(a => a.TeamDisciplineModel).Where(td => td.AgeCategory != null))
                {
                    AgeItems.Merge(item.AgeCategory, (a1, a2) => a1.Id == a2.Id && a1.Name == a2.Name && a1.Abbreviation == a2.Abbreviation);
                }
                // Each list points at the selected discipline only when the discipline belongs to
                // that list by sex; the other list, or both lists when nothing is selected, get
                // null.
                SportDisciplineItemsViewM.MoveCurrentTo(ActiveSportDisciplineItem != null && ActiveSportDisciplineItem.Sex != SexConvert.Woman ? ActiveSportDisciplineItem : null);
                SportDisciplineItemsViewF.MoveCurrentTo(ActiveSportDisciplineItem != null && ActiveSportDisciplineItem.Sex == SexConvert.Woman ? ActiveSportDisciplineItem : null);

                // The empty cases only check the type: an unknown type throws ArgumentException
                // after the rows, columns and lists above have already been rebuilt.
                if (ActiveSportDisciplineItem != null)
                switch (ActiveSportDisciplineItem.SportDisciplineType)
                {
                    case eSportDisciplineType.Team:
                        break;
                    case eSportDisciplineType.Normal:
                        break;
                    case eSportDisciplineType.Weight:
                        break;
                    default:
                        throw new ArgumentException("Invalid SportDisciplineType");
                }
                // With no selection there is no view, so the count becomes 0.
                AttemptsProxy.Data = AttemptsView == null ? 0 : AttemptsView.Cast<IAttemptRow>().Count();
            }
            catch { throw; }
        }


        /// <summary>
        /// Rebuilds Columns in place. It starts with ClearAttempts, so every call also drops
        /// AttemptsView, zeroes the row count and detaches Attempt_PropertyChanged from the rows.
        /// </summary>
        private void ResetColumns()
        {
            try
            {

                ClearAttempts();
                Columns.Clear();

                // The fixed columns bind to row properties by path.
                Columns.Add(new Column("TeamDisciplineModel.TeamModel.Num")
                {
                    ReadOnly = true,
                    Title = Resources.Num,
                    Width = new ColumnWidth(50),
                });

                Columns.Add(new Column("TeamDisciplineModel.TeamModel.Name")
                {
                    ReadOnly = true,
                    Title = Resources.Team,
                    Width = new ColumnWidth(120),
                });

                Columns.Add(new Column("TeamDisciplineModel.Lot")
                {
                    ReadOnly = true,
                    Title = Resources.Lot,
                    Width = new ColumnWidth(50),
                });

                // Without a selection or without rows, only the fixed columns remain; the Count
                // check also keeps Max from throwing on an empty sequence.
                if (ActiveSportDisciplineItem == null || Attempts == null || Attempts.Count == 0)
                    return;

                // One column a attempt: the points of the row's cell of that number.
                for (var i = 0; i < Attempts.Max(a => a.AttemptMatrix.Count); i++)
                    Columns.Add(new Column("AttemptMatrix[" + i + "].Points")
                    {
                        Title = (i + 1).ToString(),
                        Width = new ColumnWidth(90),
                    });
            }
            catch { throw; }
        }

        /// <summary>
        /// Looks up the saved age by Id in the current AgeItems, so the restored value is the
        /// list's own instance. No saved state, a saved null age, or no entry with that Id all give
        /// null.
        /// </summary>
        private void RestoreState()
        {
            try { ActiveAgeItemModel = _state == null || _state.AgeItemModel == null ? null : AgeItems.FirstOrDefault(o => o != null && _state.AgeItemModel.Id == o.Id); }

            catch { throw; }
        }

        private void SaveState()
        {
            // Stores references to the current age and discipline; when the state is restored,
            // only the age's Id is read back.
            try { _state = new State { AgeItemModel = ActiveAgeItemModel, SportDisciplineItemModel = ActiveSportDisciplineItem }; }
            catch { throw; }
        }
    }
}
