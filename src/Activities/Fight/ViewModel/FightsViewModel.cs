using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.Mvvm;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Activities.Generic.ViewModel;
using GaldeDex.Activities.ViewModel;
using GaldeDex.MVVM;
using GaldeDex.Model;
using GaldeDex.DataObjects.Model;
using GaldeDex.Properties;
using FightColor = GaldeDex.DataObjects.Model.ColorType;

namespace GaldeDex.Activities.Fight.ViewModel
{
    /// <summary>
    /// Active view model for the listview in FightActivity and FightTeamActivity
    /// </summary>
    public sealed class FightsViewModel : SubDocumentViewModel, ISubDocumentViewModel<FightActivityViewModelBase<TeamAttributeModel, SportsmanAttributeModel>>
    {
        #region Constructor

        /// <summary>
        /// Initializes the FightsViewModel class
        /// </summary>
        public FightsViewModel()
        {
            Init();
        }

        #endregion

        #region Initialization Methods

        /// <summary>
        /// Initializes this instance
        /// </summary>
        private void Init()
        {
            CourtItems = new ObservableCollection<OptionModel<int>>();
            DayItems = new ObservableCollection<OptionModel<int>>();

            EditFightCommand = new DelegateCommand(EditFight, CanEditFight);
            FightOrderCommand = new DelegateCommand(SetFightOrder);
            MouseDoubleClickCommand = new DelegateCommand<object>(MouseDoubleClick);
            RemoveAllFightsCommand = new DelegateCommand(RemoveAllFights, CanRemoveAllFights);
            RemoveFightsCommand = new DelegateCommand(RemoveFights, CanRemoveFights);
            SetWinnerCommand = new DelegateCommand<object>(SetWinner, CanSetWinner);

            // Each proxy starts from the stored profile value, and its change handler keeps the
            // list, count or colours in step with that value.
            ShowInactiveFightsProxy = new AnyBindingProxy<bool> { Data = Settings.Default.ShowInactiveFights };
            ShowInactiveFightsProxy.PropertyChanged += ShowInactiveFightsProxy_PropertyChanged;

            InvertColorsProxy = new AnyBindingProxy<bool>();
            InvertColorsProxy.PropertyChanged += InvertColorsProxy_PropertyChanged;

            CourtsProxy = new AnyBindingProxy<int>();
            CourtsProxy.PropertyChanged += CourtsProxy_PropertyChanged;

            DaysProxy = new AnyBindingProxy<int> { Data = 1 };
            DaysProxy.PropertyChanged += DaysProxy_PropertyChanged;
        }

        #endregion

        #region Methods

        #region View Events

        /// <summary>
        /// Called when [destroy].
        /// </summary>
        public override void OnDestroy()
        {
            // Event handlers are detached so the proxies, which are built on profile settings, do
            // not keep this instance alive after destroy.
            if (ShowInactiveFightsProxy != null) { ShowInactiveFightsProxy.PropertyChanged -= ShowInactiveFightsProxy_PropertyChanged; }
            if (InvertColorsProxy != null) { InvertColorsProxy.PropertyChanged -= InvertColorsProxy_PropertyChanged; }
            if (CourtsProxy != null) { CourtsProxy.PropertyChanged -= CourtsProxy_PropertyChanged; }
            if (DaysProxy != null) { DaysProxy.PropertyChanged -= DaysProxy_PropertyChanged; }

            ClearCollections();
        }

        /// <summary>
        /// Handles the PropertyChanged event of the CourtsProxy control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void CourtsProxy_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The court chosen in the view is the one the fights are shown for.
            ActiveCourt.Value = CourtsProxy.Data;
            OnActiveCourtChanged();
        }

        /// <summary>
        /// Handles the PropertyChanged event of the DaysProxy control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void DaysProxy_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ActiveDay.Value = DaysProxy.Data;
            OnActiveDayChanged();
        }

        /// <summary>
        /// Handles the PropertyChanged event of the InvertColorsProxy control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void InvertColorsProxy_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateColors();
        }

        /// <summary>
        /// Handles a double click on a row.
        /// </summary>
        /// <param name="row">The row.</param>
        private void MouseDoubleClick(object row)
        {
            // The row argument is ignored, and the edit always applies to ActiveFight: its result
            // is entered in the fight dialog.
            ParentViewModel.EditFight(ActiveFight, ActiveFight);
        }

        /// <summary>
        /// Called when [active court changed].
        /// </summary>
        private void OnActiveCourtChanged()
        {
            // The view is refreshed before counting, so FightCount reflects the new filter.
            FightsView.Refresh();
            UpdateFightCount();
            RaiseActiveFightChanged();
        }

        /// <summary>
        /// Called when [active day changed].
        /// </summary>
        private void OnActiveDayChanged()
        {
            FightsView.Refresh();
            UpdateFightCount();
            RaiseActiveFightChanged();
        }

        /// <summary>
        /// Called when [filter fights].
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        private bool OnFilterFights(object obj)
        {
            IFightModel f = obj as IFightModel;
            // Items that are not fights are always hidden.
            if (f == null) { return false; }

            // A fight is shown only when both its court and its day match the active selection, and
            // an inactive one only when inactive fights are shown.
            return IsInActiveCourt(f) && IsInActiveDay(f) && (f.IsActive || ShowInactiveFightsProxy.Data);
        }

        /// <summary>
        /// Handles the PropertyChanged event of the ShowInactiveFightsProxy control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void ShowInactiveFightsProxy_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            FightsView.Refresh();
        }

        #endregion

        #region Support Methods

        /// <summary>
        /// Builds the court items.
        /// </summary>
        private void BuildCourtItems()
        {
            if (ActiveFight != null)
            {
                OptionModel<int> i;
                CourtItems.Clear();

                // This lists the competition's courts, starting at the active fight's court. For
                // example, court 3 with 4 courts gives 03, 04, 05 and 06.
                for (int court = ActiveFight.Court; court < (ActiveFight.Court + ParentViewModel.CourtCount); court++)
                {
                    // "D2" pads to two digits, so 3 shows as "03".
                    i = new OptionModel<int> { Value = court, Title = court.ToString("D2") };
                    CourtItems.Add(i);
                }
            }
            else { CourtItems.Clear(); }
        }

        /// <summary>
        /// Builds the day items.
        /// </summary>
        private void BuildDayItems()
        {
            if (ActiveFight != null)
            {
                OptionModel<int> i;
                DayItems.Clear();

                for (int day = ActiveFight.Day; day <= (ActiveFight.Day); day++)
                {
                    i = new OptionModel<int> { Value = day, Title = day.ToString("D2") };
                    DayItems.Add(i);
                }
            }
            else { DayItems.Clear(); }
        }

        /// <summary>
        /// Determines whether this instance can edit fight.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance can edit fight; otherwise, <c>false</c>.
        /// </returns>
        private bool CanEditFight()
        {
            // With no fight selected the button makes the fights, which have no court or day yet.
            return true;
        }

        /// <summary>
        /// Determines whether this instance can remove all fights.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance can remove all fights; otherwise, <c>false</c>.
        /// </returns>
        private bool CanRemoveAllFights()
        {
            // With no view there is nothing to remove, so the command is disabled.
            return FightsView != null ? FightsView.Count != 0 : false;
        }

        /// <summary>
        /// Determines whether this instance can remove fights.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance can remove fights; otherwise, <c>false</c>.
        /// </returns>
        private bool CanRemoveFights()
        {
            return FightsView != null && FightsView.CurrentItem != null;
        }

        /// <summary>
        /// Determines whether this instance can set winner.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>
        ///   <c>true</c> if this instance can set winner; otherwise, <c>false</c>.
        /// </returns>
        private bool CanSetWinner(object obj)
        {
            // obj has to be a FightColor or null, because a boxed value of any other type fails
            // this cast.
            FightColor? p = (FightColor?)obj;
            // A side can be chosen as winner only when both scores are set and that side's score
            // is strictly higher. On a tie, both sides stay disabled.
            return p != null
                && ActiveFight != null
                && (
                    (p == FightColor.Blue && ActiveFight.ScoreBlue != null && ActiveFight.ScoreRed != null && ActiveFight.ScoreBlue > ActiveFight.ScoreRed)
                    ||
                    (p == FightColor.Red && ActiveFight.ScoreBlue != null && ActiveFight.ScoreRed != null && ActiveFight.ScoreBlue < ActiveFight.ScoreRed)
                );
        }

        /// <summary>
        /// Clears the collections.
        /// </summary>
        public override void ClearCollections()
        {
            if (FightsView != null)
            {
                // The filter is detached before the view is dropped, so the view no longer holds a
                // reference to this instance.
                FightsView.Filter -= OnFilterFights;
                FightsView = null;
            }

            // The view is null at this point, so the count is reset to 0.
            UpdateFightCount();

            CourtItems.Clear();
            DayItems.Clear();
        }

        /// <summary>
        /// Edits the fight.
        /// </summary>
        private void EditFight()
        {
            // With no active fight the disciplines that have none get their fights first, when the
            // user agrees.
            if (ActiveFight == null && MessageBoxService.ShowMessage(Resources.FormatAreYouSureYouWantToGenerateFights, Resources.GenerateFights, MessageButton.YesNo, MessageIcon.Question) == MessageResult.Yes)
                FightCreationHandler.CreateFightsFromBrackets(ParentViewModel);
            // The disciplines' fights are planned on courts and days in the fights dialog; the
            // selection goes back to the first visible fight.
            ParentViewModel.EditFights();
            FightsView.Refresh();
            UpdateFightCount();
            RaiseActiveFightChanged();
            FightsView.MoveCurrentToFirst();
        }

        /// <summary>
        /// Internals the initialize.
        /// </summary>
        protected override void InternalInitialize()
        {
            // The filter reads the active court and day, so they are made before it is set.
            ActiveCourt = new OptionModel<int> { Value = CourtsProxy.Data };
            ActiveDay = new OptionModel<int> { Value = DaysProxy.Data };

            FightsView = new ListCollectionView(ParentViewModel.Fights);
            FightsView.Filter = new Predicate<object>(OnFilterFights);
            
            UpdateFightCount();
            UpdateColors();

            BuildCourtItems();
            BuildDayItems();

            // default active court = minimum court range
            if (ParentViewModel.Fights != null && ParentViewModel.Fights.Count > 0 && ParentViewModel.Fights.Any(f => f.Day == ActiveDay.Value && f.Court == ActiveCourt.Value) == false)
            {
                int? court = ParentViewModel.Fights.Where(f => f.Day == ActiveDay.Value).Select(f => (int?)f.Court).Min();
                
                if (court == null)
                {
                    court = ParentViewModel.Fights.Select(f => (int?)f.Court).Min();
                }

                ActiveCourt.Value = court ?? CourtsProxy.Data;
            }

            // assign the day to the active fight
            if (ActiveFight != null)
            {
                // The active fight's day overrides the day read from the profile, even when that
                // day was just used above to pick the court.
                ActiveDay.Value = ActiveFight.Day;
            }

            // The resolved court and day are kept in the proxies the view binds.
            CourtsProxy.Data = ActiveCourt.Value;
            DaysProxy.Data = ActiveDay.Value;
        }

        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        public override void Refresh()
        {
            // The activity reads its fights again into a new collection, which the view then shows.
            if (FightsView.SourceCollection != ParentViewModel.Fights)
            {
                FightsView.Filter = null;
                FightsView = new ListCollectionView(ParentViewModel.Fights) { Filter = new Predicate<object>(OnFilterFights) };
                OnPropertyChanged("FightsView");
            }
            FightsView.Refresh();
            UpdateFightCount();
        }

        /// <summary>
        /// Removes all fights.
        /// </summary>
        private void RemoveAllFights()
        {
            // The filter is taken off while the collection is cleared and put back afterwards, so
            // the view again shows only fights of the active court and day.
            FightsView.Filter = null;
            ParentViewModel.ClearFights(true);
            FightsView.Filter = new Predicate<object>(OnFilterFights);
            // Refreshing before counting lets FightCount read the view after the filter has been
            // reapplied.
            FightsView.Refresh();
            UpdateFightCount();

            RaiseActiveFightChanged();
        }

        /// <summary>
        /// Removes the fights.
        /// </summary>
        private void RemoveFights()
        {
            // The current item and its position are read before removal, because removing the item
            // changes both.
            var currentItem = FightsView.CurrentItem;
            int index = FightsView.CurrentPosition;

            ParentViewModel.RemoveFights(new List<IFightModel> { (IFightModel)currentItem });

            // The fights from the removed one's place on are numbered on from it.
            FightsView.Cast<IFightModel>().Skip(index).Select((f, i) => new { f, i }).ToList().ForEach(x => x.f.Num = (index + x.i + 1).ToString());

            FightsView.Refresh();
            UpdateFightCount();

            RaiseActiveFightChanged();
        }

        /// <summary>
        /// Sets the fight order.
        /// </summary>
        private void SetFightOrder()
        {
            // Fights are numbered in their order, straight through or on each court of each day;
            // numbers entered by hand stay. The fights are first put in the order they are saved in.
            var numberingType = ParentViewModel.NumberingType;
            if (numberingType == DataObjects.NumberingType.Manual)
                return;
            ParentViewModel.ResetFights();
            foreach (var group in ParentViewModel.Fights.GroupBy(f => numberingType == DataObjects.NumberingType.CourtNumber ? f.Day * 1000 + f.Court : 0))
                group.Select((f, i) => new { f, i }).ToList().ForEach(x => x.f.Num = (x.i + 1).ToString());
            FightsView.Refresh();
        }

        /// <summary>
        /// Sets the winner.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void SetWinner(object obj)
        {
            // The chosen side wins with the default win reason, as the fight dialog sets a winner.
            var fight = ActiveFight;
            fight.WinReasonModel = ((IWinReasonModelProvider)ParentViewModel).ResolveDefaultWinReason();
            fight.WinnerTeamModel = (FightColor)obj == FightColor.Blue ? fight.TeamModelBlue : fight.TeamModelRed;
            fight.IsDone = true;
        }

        /// <summary>
        /// Updates the colors.
        /// </summary>
        private void UpdateColors()
        {
            // Inverted colours swap the two sport colours between the blue and red corners.
            if (!ParentViewModel.GetInvertColors())
            {
                ColorBlue = FightColor.Blue.ToString();
                ColorRed = FightColor.Red.ToString();
            }
            else
            {
                ColorBlue = FightColor.Red.ToString();
                ColorRed = FightColor.Blue.ToString();
            }
        }

        /// <summary>
        /// The active fight follows the view's current fight, and the court and day lists follow it.
        /// </summary>
        private void RaiseActiveFightChanged()
        {
            ActiveFight = FightsView?.CurrentItem as IFightModel;
            OnPropertyChanged("ActiveFight");
            BuildCourtItems();
            BuildDayItems();
        }

        /// <summary>
        /// Updates the fight count.
        /// </summary>
        private void UpdateFightCount()
        {
            // The count is 0 while no view exists, for example after ClearCollections.
            FightCount = FightsView != null ? FightsView.Count : 0;
        }

        /// <summary>
        /// Determines whether the specified fight takes place on the active court.
        /// </summary>
        /// <param name="f">The fight.</param>
        /// <returns></returns>
        private bool IsInActiveCourt(IFightModel f)
        {
            return f.Court == ActiveCourt.Value;
        }

        /// <summary>
        /// Determines whether the specified fight takes place on the active day.
        /// </summary>
        /// <param name="f">The fight.</param>
        /// <returns></returns>
        private bool IsInActiveDay(IFightModel f)
        {
            return f.Day == ActiveDay.Value;
        }

        #endregion

        #endregion

        #region Properties

        #region Commands

        /// <summary>
        /// Gets or sets the edit fight command.
        /// </summary>
        /// <value>
        /// The edit fight command.
        /// </value>
        public ICommand EditFightCommand { get; set; }

        /// <summary>
        /// Gets or sets the fight order command.
        /// </summary>
        /// <value>
        /// The fight order command.
        /// </value>
        public ICommand FightOrderCommand { get; set; }

        /// <summary>
        /// Gets or sets the mouse double click command.
        /// </summary>
        /// <value>
        /// The mouse double click command.
        /// </value>
        public ICommand MouseDoubleClickCommand { get; set; }

        /// <summary>
        /// Gets or sets the remove all fights command.
        /// </summary>
        /// <value>
        /// The remove all fights command.
        /// </value>
        public ICommand RemoveAllFightsCommand { get; set; }

        /// <summary>
        /// Gets or sets the remove fights command.
        /// </summary>
        /// <value>
        /// The remove fights command.
        /// </value>
        public ICommand RemoveFightsCommand { get; set; }

        /// <summary>
        /// Gets or sets the set winner command.
        /// </summary>
        /// <value>
        /// The set winner command.
        /// </value>
        public ICommand SetWinnerCommand { get; set; }

        #endregion

        /// <summary>
        /// Gets or sets the active court.
        /// </summary>
        /// <value>
        /// The active court.
        /// </value>
        public OptionModel<int> ActiveCourt { get; set; }

        /// <summary>
        /// Gets or sets the active day.
        /// </summary>
        /// <value>
        /// The active day.
        /// </value>
        public OptionModel<int> ActiveDay { get; set; }

        /// <summary>
        /// Gets or sets the active fight.
        /// </summary>
        /// <value>
        /// The active fight.
        /// </value>
        public IFightModel ActiveFight { get; set; }

        /// <summary>
        /// Gets or sets the color blue.
        /// </summary>
        /// <value>
        /// The color blue.
        /// </value>
        public string ColorBlue { get; set; }

        /// <summary>
        /// Gets or sets the color red.
        /// </summary>
        /// <value>
        /// The color red.
        /// </value>
        public string ColorRed { get; set; }

        /// <summary>
        /// Gets or sets the court items.
        /// </summary>
        /// <value>
        /// The court items.
        /// </value>
        public ObservableCollection<OptionModel<int>> CourtItems { get; set; }

        /// <summary>
        /// Gets or sets the courts proxy.
        /// </summary>
        /// <value>
        /// The courts proxy.
        /// </value>
        public AnyBindingProxy<int> CourtsProxy { get; set; }

        /// <summary>
        /// Gets or sets the day items.
        /// </summary>
        /// <value>
        /// The day items.
        /// </value>
        public ObservableCollection<OptionModel<int>> DayItems { get; set; }

        /// <summary>
        /// Gets or sets the days proxy.
        /// </summary>
        /// <value>
        /// The days proxy.
        /// </value>
        public AnyBindingProxy<int> DaysProxy { get; set; }

        /// <summary>
        /// Gets or sets the fight count.
        /// </summary>
        /// <value>
        /// The fight count.
        /// </value>
        public int FightCount { get; set; }

        /// <summary>
        /// Gets or sets the fights view.
        /// </summary>
        /// <value>
        /// The fights view.
        /// </value>
        public System.Windows.Data.ListCollectionView FightsView { get; set; }

        /// <summary>
        /// Gets or sets the invert colors proxy.
        /// </summary>
        /// <value>
        /// The invert colors proxy.
        /// </value>
        private AnyBindingProxy<bool> InvertColorsProxy { get; set; }

        /// <summary>
        /// Gets the parent view model.
        /// </summary>
        /// <value>
        /// The parent view model.
        /// </value>
        public FightActivityViewModelBase<TeamAttributeModel, SportsmanAttributeModel> ParentViewModel
        {
            // The fight activity up the parent chain, of single or team fights.
            get { return ParentUntil<FightActivityViewModelBase<TeamAttributeModel, SportsmanAttributeModel>>(); }
        }

        /// <summary>
        /// Gets or sets the show inactive fights proxy.
        /// </summary>
        /// <value>
        /// The show inactive fights proxy.
        /// </value>
        private AnyBindingProxy<bool> ShowInactiveFightsProxy { get; set; }

        #endregion
    }
}
