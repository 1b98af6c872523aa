/*
 * Lets a dialog plan an activity's disciplines onto courts over pairs of days. InternalInitialize
 * takes the parent activity's disciplines, third-place flag, day count and court count. The day
 * count fills DayItems with one entry for every two days, and the court count rebuilds CourtItems.
 * The selected day pair decides which courts are enabled. Add places a discipline's fights on the
 * selected court and day pair and hands the enabled state on to a neighbouring court, and Remove
 * deletes a court's fights through the activity. Add and Remove are asked again whenever a court's
 * discipline list changes or a view's current item moves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Collections.ObjectModel;
using GaldeDex.DataObjects.Model;
using System.Collections.Specialized;
using System.Windows.Data;
using GaldeDex.ViewModel;
using GaldeDex.Model;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using GaldeDex.MVVM;

namespace GaldeDex.Activities.Generic.ViewModel
{
    public class EditFightsViewModel : EditDialogViewModel, MVVM.IDisciplinesOwner, MVVM.IParentListBoxViewModel
    {
        public EditFightsViewModel()
        {
            Init();
        }

        private void Init()
        {
            // Empty until InternalInitialize, which swaps DisciplineItems for the parent's own
            // collection.
            DisciplineItems = new ObservableCollection<DisciplineItemViewModel>();
            CourtItems = new ObservableCollection<CourtViewModel>();
            DayItems = new ObservableCollection<OptionModel<int>>();

            AddCommand = new DelegateCommand(Add, CanAdd);
            RemoveCommand = new DelegateCommand(Remove, CanRemove);
            // A double click runs Remove and ignores its argument.
            MouseDoubleClickCommand = new DelegateCommand<object>(MouseDoubleClick);

            // Four days give two day-pair entries in DayItems, until the activity gives its own.
            DayCount = 4;
            // DayCount is set while CourtCount is still zero, so no courts are built yet. Setting
            // CourtCount to 2 then builds courts 0 and 1, both disabled.
            CourtCount = 2;
        }

        public ICommand AddCommand { get; set; }
        public ICommand MouseDoubleClickCommand { get; set; }
        public ICommand RemoveCommand { get; set; }
        public int CourtCount
        {
            get { return GetValue(() => CourtCount); }
            set { SetValue(value, () => CourtCount, _ => OnCourtCountChanged()); }
        }
        public ObservableCollection<CourtViewModel> CourtItems { get; set; }
        public ListCollectionView CourtItemsView
        {
            get { return GetValue(() => CourtItemsView) ?? (CourtItemsView = CreateView(CourtItems, OnFilterCourtItems)); }
            set { SetValue(value, () => CourtItemsView); }
        }
        public int DayCount
        {
            get { return GetValue(() => DayCount); }
            set { SetValue(value, () => DayCount, _ => OnDayCountChanged()); }
        }
        public ObservableCollection<OptionModel<int>> DayItems { get; set; }
        public ListCollectionView DayItemsView
        {
            get { return GetValue(() => DayItemsView) ?? (DayItemsView = CreateView(DayItems, null)); }
            set { SetValue(value, () => DayItemsView); }
        }
        public ObservableCollection<DisciplineItemViewModel> DisciplineItems { get; set; }
        public ListCollectionView DisciplineItemsView
        {
            get { return GetValue(() => DisciplineItemsView) ?? (DisciplineItemsView = CreateView(DisciplineItems, OnFilterDisciplineItems)); }
            set { SetValue(value, () => DisciplineItemsView); }
        }
        /// <summary>
        /// Set from the dialog's parameter in InternalInitialize. Fights are removed through it,
        /// and OnDispose drops it.
        /// </summary>
        public FightActivityViewModelBase<TeamAttributeModel, SportsmanAttributeModel> ParentViewModel { get; private set; }
        /// <summary>
        /// A plain property: Add, Remove and MoveFights read it, and Remove sets it back to null.
        /// </summary>
        public CourtViewModel SelectedCourtItem { get; set; }
        public OptionModel<int> SelectedDayItem
        {
            get { return GetValue(() => SelectedDayItem); }
            set { SetValue(value, () => SelectedDayItem, _ => OnSelectedDayItemChanged()); }
        }
        public DisciplineItemViewModel SelectedDisciplineItem { get; set; }
        object MVVM.IParentListBoxViewModel.SelectedItem { get; set; }
        public bool ThirdPlace { get; set; }

        private void Court_DisciplineItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RaiseCommandsChanged();
        }

        /// <summary>
        /// Add and Remove are asked again whether they can run.
        /// </summary>
        private void RaiseCommandsChanged()
        {
            RaiseCanExecuteChanged(AddCommand as IDelegateCommand);
            RaiseCanExecuteChanged(RemoveCommand as IDelegateCommand);
        }

        private void OnCourtCountChanged()
        {
            BuildCourts();
        }

        private void OnDayCountChanged()
        {
            BuildCourts();
            DayItems.Clear();
            var count = DayCount;
            // The number of day pairs, rounded up: 4 days give 2 pairs, and 5 days give 3, the
            // last titled days 5 and 6.
            var intCount = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(count) / Convert.ToDouble(2)));
            var nums = Enumerable.Range(0, intCount);

            foreach (var i in nums)
            {
                // Value is the zero-based pair index and the title names its two days; for
                // example, index 1 covers days 3 and 4.
                DayItems.Add(new OptionModel<int>
                    {
                        Title = ((i * 2) + 1).ToString() + " ו - " + ((i * 2) + 2).ToString() + " ו׳ יום",
                        Value = i
                    });

            }

            // When this differs from the current selection, OnSelectedDayItemChanged runs and
            // enables the first pair's courts on the rebuilt list.
            SelectedDayItem = DayItems.FirstOrDefault();
        }

        private bool OnFilterCourtItems(object obj)
        {
            var court = (CourtViewModel)obj;

            // Courts numbered CourtCount or higher stay in CourtItems but are hidden from the
            // view.
            return court.Court < CourtCount;
        }

        private bool OnFilterDisciplineItems(object obj)
        {
            var item = (DisciplineItemViewModel)obj;

            // A discipline with no fights (null counts as none) is not listed.
            if (item.Fights.IsNullOrEmpty())
                return false;

            return true;
        }

        private void OnSelectedDayItemChanged()
        {
            if ((CourtItems != null) && (CourtItems.Count > 0))
            {
                // Even pair indexes use courts 0 and 1, and odd ones use courts 2 and 3. For
                // example, pair 1 gives startCourt 2 and nextStartCourt 4, so only courts 2 and 3
                // are enabled and every other court is disabled.
                var startCourt = (SelectedDayItem.Value & 1) * 2;
                var nextStartCourt = startCourt + 2;

                foreach (var court in CourtItems)
                {
                    if (court.Court < startCourt)
                        court.IsEnabled = false;
                    else if (court.Court >= nextStartCourt)
                        court.IsEnabled = false;
                    else
                        court.IsEnabled = true;
                }
            }
        }

        private void Add()
        {
            UpdateFights(SelectedDayItem.Value, SelectedCourtItem.Court, SelectedDisciplineItem);
        }

        private void BuildCourts()
        {
            // Each rebuild replaces every court object with a new disabled one.
            CourtItems.Clear();

            // With no days, no courts are built.
            if (DayCount <= 0)
                return;

            for (int i = 0; i < CourtCount; i++)
            {
                var court = new CourtViewModel { Court = i, IsEnabled = false };
                court.SetParentViewModel(this);
                court.Initialize();
                // Adding or removing a discipline on any court makes Add and Remove be asked
                // again.
                court.DisciplineItems.CollectionChanged += Court_DisciplineItems_CollectionChanged;

                CourtItems.Add(court);
            }

            // The selection moves to the new court with the same number, since the old object is
            // no longer in CourtItems. If that number no longer exists, the old object stays
            // selected.
            if (SelectedCourtItem != null && CourtItems.Count > SelectedCourtItem.Court)
                SelectedCourtItem = CourtItems[SelectedCourtItem.Court];
        }

        private bool CanAdd()
        {
            // All three selections are needed, because Add reads each of them.
            return SelectedCourtItem != null && SelectedDisciplineItem != null && SelectedDayItem != null;
        }

        private bool CanRemove()
        {
            if (SelectedCourtItem != null)
                return SelectedCourtItem.DisciplineItems != null && SelectedCourtItem.DisciplineItems.Count > 0;
            return false;
        }

        protected override void InternalInitialize()
        {
            ParentViewModel = Parameter as FightActivityViewModelBase<TeamAttributeModel, SportsmanAttributeModel>;

            // The parent's collection itself is used, so discipline changes made here are seen by
            // the activity.
            DisciplineItems = ParentViewModel.DisciplineItems;

            ThirdPlace = ParentViewModel.ThirdPlace;
            // Each count runs its callback when its value changes: the day count rebuilds the
            // courts with the old court count, then CourtCount rebuilds them with the parent's
            // number.
            DayCount = ParentViewModel.DayCount;

            // CourtCount is set last: it builds the courts.
            CourtCount = ParentViewModel.CourtCount;
            // The built courts take the selected (first) day pair's courts as enabled: a day count
            // the dialog already had selects no day pair again.
            OnSelectedDayItemChanged();
        }

        /// <summary>
        /// A filtered view of the items, made on first use by the dialog's view; a change of its
        /// current item asks Add and Remove again.
        /// </summary>
        private ListCollectionView CreateView(System.Collections.IList items, Predicate<object> filter)
        {
            var view = new ListCollectionView(items) { Filter = filter };
            view.CurrentChanged += (sender, e) => RaiseCommandsChanged();
            return view;
        }

        private void MouseDoubleClick(object obj)
        {
            Remove();
        }

        protected override void OnDispose()
        {
            ParentViewModel = null;
        }
        private void Remove()
        {
            // If any discipline on the court has fights, those fights are deleted from the
            // activity. Then, if any court still lists a discipline, every court's list is
            // emptied, not only this one. A court whose disciplines have no fights only loses its
            // own list.
            if (SelectedCourtItem.DisciplineItems.Any(d => !d.Fights.IsNullOrEmpty()))
            {
                foreach (var discipline in SelectedCourtItem.DisciplineItems)
                    DeleteFights(discipline);

                if (CourtItems.Any(c => c.DisciplineItems.Any()))
                {
                    foreach (var court in CourtItems)
                        court.DisciplineItems.Clear();
                }
            }
            else
                SelectedCourtItem.DisciplineItems.Clear();

            // A neighbouring court is re-enabled: the last court enables the one before it, and
            // any other court enables the one after it. A single court has no neighbour.
            if (SelectedCourtItem.Court == CourtCount - 1 && SelectedCourtItem.Court > 0)
                CourtItems[SelectedCourtItem.Court - 1].IsEnabled = true;
            else if (SelectedCourtItem.Court < CourtCount - 1)
                CourtItems[SelectedCourtItem.Court + 1].IsEnabled = true;

            // The selection is cleared, so another Add or Remove needs a court chosen again.
            SelectedCourtItem = null;
        }

        private void EnableNextCourt(int i)
        {
            // This only acts on an enabled court. It disables that court and enables the next one,
            // or the previous one when it is the last court and not the only one.
            if (!CourtItems[i].IsEnabled)
                return;

            CourtItems[i].IsEnabled = false;

            // With two courts, court 0 hands over to court 1, and court 1 hands back to court 0.
            if (i != CourtCount - 1)
                CourtItems[i + 1].IsEnabled = true;
            else if (i > 0)
                CourtItems[i - 1].IsEnabled = true;
        }

        /// <summary>
        /// Moves the first discipline with fights from the selected court to the given court. It
        /// also moves that discipline's fights on either day of the selected pair that sit on the
        /// selected court or a court of the same parity. For example, selected court 0 in pair 0
        /// takes fights on days 1 and 2 from courts 0 and 2.
        /// </summary>
        private void MoveFights(CourtViewModel court)
        {
            var courtItem = SelectedCourtItem;

            var item = courtItem.DisciplineItems.First(d => !d.Fights.IsNullOrEmpty());
            var days = new[] { (SelectedDayItem.Value * 2) + 1, (SelectedDayItem.Value * 2) + 2 };
            var courts = CourtItems.Where(c => c.Court == SelectedCourtItem.Court || (SelectedCourtItem.Court & 1) == (c.Court & 1)).Select(c => c.Court);

            courtItem.DisciplineItems.Clear();
            court.DisciplineItems.Clear();
            court.DisciplineItems.Add(item);

            var fights = item.Fights.Where(f => days.Contains(f.Day) && courts.Contains(f.Court));

            // ToList collects the matching fights before any Court is changed, since the lazy
            // filter reads Court.
            fights.OrderBy(f => f.Day).ThenBy(f => f.Court)
                .ToList().ForEach(f => f.Court = court.Court);

            EnableNextCourt(court.Court);
        }

        private void AssignDiscipline(CourtViewModel court)
        {
            // The court is looked up again by number, so the change lands on the court object held
            // in CourtItems.
            var courtItem = CourtItems.FirstOrDefault(c => c.Court == court.Court);

            // The court's list is replaced by SelectedDisciplineItem, the same discipline Add
            // passes to UpdateFights.
            courtItem.DisciplineItems.Clear();
            courtItem.DisciplineItems.Add(SelectedDisciplineItem);
            EnableNextCourt(court.Court);
        }

        /// <summary>
        /// The discipline goes to the court: its fights are planned on that court on the first day
        /// of the pair.
        /// </summary>
        private void UpdateFights(int dayPair, int court, DisciplineItemViewModel item)
        {
            // For day pair 1, every fight moves to day 3 and the given court.
            item.Fights.ForEach(f =>
            {
                f.Day = (dayPair * 2) + 1;
                f.Court = court;
            });
            AssignDiscipline(CourtItems.First(c => c.Court == court));
        }

        /// <summary>
        /// The discipline's fights are removed from the activity, which resets its places.
        /// </summary>
        private void DeleteFights(DisciplineItemViewModel item)
        {
            // A copy is passed, so clearing item.Fights next does not empty the list the activity
            // received.
            ParentViewModel.RemoveFights(item.Fights.ToList());
            item.Fights.Clear();
        }

        private void ClearDiscipline(DisciplineItemViewModel item)
        {
            DeleteFights(item);

            // The courts holding the discipline are collected first, then each has the discipline
            // taken off its list.
            foreach (var court in CourtItems.Where(c => c.DisciplineItems.Contains(item)).ToList())
                court.DisciplineItems.Remove(item);
        }
    }
}
