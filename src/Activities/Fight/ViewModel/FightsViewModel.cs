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
using GaldeDex.Service;
using GaldeDex.Service.Enumerator;
using GaldeDex.Service.Notification;

namespace GaldeDex.Activities.Fight.ViewModel
{
    /// <summary>
    /// Active view model for the listview in FightActivity
    /// </summary>
    public sealed class FightsViewModel : SubDocumentViewModel, ISubDocumentViewModel<FightActivityViewModel>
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
            ShowInactiveFightsProxy = new AnyBindingProxy<bool>(galdeDex.Profiles.ShowInactiveFights);
            ShowInactiveFightsProxy.PropertyChanged += ShowInactiveFightsProxy_PropertyChanged;

            InvertColorsProxy = new AnyBindingProxy<bool>(galdeDex.Profiles.ChangeSidesAtDay);
            InvertColorsProxy.PropertyChanged += InvertColorsProxy_PropertyChanged;

            CourtsProxy = new AnyBindingProxy<int>(galdeDex.Profiles.ActiveCourt);
            CourtsProxy.PropertyChanged += CourtsProxy_PropertyChanged;

            DaysProxy = new AnyBindingProxy<int>(galdeDex.Profiles.ActiveDay);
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
            // Bindings are cleared last, after the collections have been emptied.
            BindingOperations.ClearAllBindings(this);
        }

        /// <summary>
        /// Handles the PropertyChanged event of the CourtsProxy control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void CourtsProxy_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnActiveCourtChanged();
        }

        /// <summary>
        /// Handles the PropertyChanged event of the DaysProxy control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void DaysProxy_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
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
            // The row argument is ignored, and the edit always applies to ActiveFight.
            EditFight();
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

            // A fight is shown only when both its court and its day match the active selection.
            return IsInActiveCourt(f) && IsInActiveDay(f);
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

                // This lists galdeDex.Courts consecutive courts, starting at the active fight's
                // court. For example, court 3 with 4 courts gives 03, 04, 05 and 06.
                for (int court = ActiveFight.Court; court < (ActiveFight.Court + galdeDex.Courts); court++)
                {
                    // "D2" pads to two digits, so 3 shows as "03".
                    i = new OptionModel<int> { Value = court, Text = court.ToString("D2") };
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
                    i = new OptionModel<int> { Value = day, Text = day.ToString("D2") };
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
            return ActiveFight != null;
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
            // A side can be chosen as winner only when the arbiter setting allows it, both scores
            // are set, and that side's score is strictly higher. On a tie, both sides stay
            // disabled.
            return p != null
                && ActiveFight != null
                && (
                    (p == FightColor.Blue && galdeDex.ArbiterCanSelectWinner && ActiveFight.BlueScore != null && ActiveFight.RedScore != null && ActiveFight.BlueScore > ActiveFight.RedScore)
                    ||
                    (p == FightColor.Red && galdeDex.ArbiterCanSelectWinner && ActiveFight.BlueScore != null && ActiveFight.RedScore != null && ActiveFight.BlueScore < ActiveFight.RedScore)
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
            var viewModel = new EditFightsViewModel();
            List<DisciplineItemViewModel> list = new List<DisciplineItemViewModel>();
            // This is a deferred query, so every Any call below scans FightCollection as it is at
            // that moment.
            var fightsDisciplines = FightCollection.Select(f => f.FightDiscipline);

            Action<IDisciplineModel> addAction = model =>
            {
                // A discipline is offered only when no active fight discipline already uses its
                // tatami. When a day is chosen, it must also have a sportsman on that day.
                if (!fightsDisciplines.Any(d => d.Active && d.Tatami == model.Tatami)
                    && (
                    viewModel.DaySelected == null
                    || Competition.DisciplineHasSportsmanInDay(model, viewModel.DaySelected.Value)
                    )
                )
                {
                    list.Add(new DisciplineItemViewModel(model));
                }
            };

            // addAction runs once for each known discipline and is also registered for disciplines
            // added later, so the candidate list grows along with the competition.
            BusinessDelegates.BusinessDelegates.GetDisciplines().ForEach(d => { addAction(d); d.AddBusinessAddOnCompetitionAction(GaldeDexModelType.CompetitionDiscipline, addAction); });

            foreach (var t in Competition.Teams)
            {
                // Team disciplines already recorded in Competition.TeamDisciplines, matched by
                // team, discipline and backup, are skipped.
                foreach (var td in t.Disciplines.Where(td => !Competition.TeamDisciplines.Any(ctd => ctd.Team == t && ctd.Discipline == td.Discipline && ctd.Backup == td.Backup)))
                {
                    var d = BusinessDelegates.BusinessDelegates.GetDisciplineByTeamDiscipline(Competition, td);
                    if (!fightsDisciplines.Any(fd => fd.Active && fd.Tatami == d.Tatami)
                        && (viewModel.DaySelected == null || Competition.TeamHasDiscipline(t, d, viewModel.DaySelected.Value))
                    )
                    {
                        viewModel.AddDiscipline(d, t);
                    }
                }

                foreach (var sp in t.Sportsmen)
                {
                    // Sportsman disciplines already recorded in Competition.SportsmanDisciplines,
                    // matched by sportsman, discipline and backup, are skipped.
                    foreach (var sd in sp.Disciplines.Where(sd => !Competition.SportsmanDisciplines.Any(csd => csd.Sportsman == sp && csd.Discipline == sd.Discipline && csd.Backup == sd.Backup)))
                    {
                        var d = BusinessDelegates.BusinessDelegates.GetDisciplineBySportsmanDiscipline(Competition, sd);
                        if (!fightsDisciplines.Any(fd => fd.Active && fd.Tatami == d.Tatami)
                            && (viewModel.DaySelected == null || Competition.TeamHasDiscipline(t, d, viewModel.DaySelected.Value))
                        )
                        {
                            viewModel.AddDiscipline(d, sp);
                        }
                    }
                }
            }

            // The list is filtered by tatami a second time, so entries added through the
            // registered action are checked against the fights as they stand now.
            viewModel.Disciplines = new List<DisciplineItemViewModel>(list.Where(sd =>
            {
                var discipline = sd.Discipline;
                return !fightsDisciplines.Any(d => d.Active && d.Tatami == discipline.Tatami);
            }));

            viewModel.Courts = galdeDex.Courts;
            viewModel.DaySelected = ActiveFight.Day;

            viewModel.SexSelected = null;
            viewModel.BeltSelected = null;

            if (ActiveFight != null)
            {
                var f = ActiveFight;
                var d = BusinessDelegates.BusinessDelegates.GetDisciplineByFightDiscipline(Competition, f.FightDiscipline);

                viewModel.SexSelected = d.Sex;
                viewModel.BeltSelected = d.Belt;
            }

            viewModel.CourtSelected = ActiveFight != null ? ActiveFight.Court : Competition.Tatamis.Count;

            viewModel.IsStarted = false;

            // The first offered discipline is preselected only when nothing is selected yet. An
            // empty list leaves the selection null.
            if (viewModel.DisciplineSelected == null && viewModel.Disciplines.Count > 0)
            {
                viewModel.DisciplineSelected = viewModel.Disciplines.FirstOrDefault();
            }

            // Without brackets, the default setup for the bracket's fight mode supplies the age,
            // weight and incomplete settings.
            FightSetup setup = CurrentBracket.Brackets == null ? new FightSetup(Bracket.FightOrderDefaultSetup(CurrentBracket.FightMode)) : CurrentBracket.Brackets.Setup;

            viewModel.AgeLowerSelected = setup.AgeLower;
            viewModel.AgeHighestSelected = setup.AgeHighest;
            viewModel.UseDesempate = galdeDex.UseDesempate;
            viewModel.UseBronzeFight = galdeDex.UseBronzeFight;
            viewModel.UseSecondBronzeFight = galdeDex.UseSecondBronzeFight;
            viewModel.HasWeight = setup.HasWeight;
            viewModel.HasIncomplete = setup.HasIncomplete;


            if (CurrentBracket == null)
            {
                viewModel.Configure(false);
                var result = MessageBus.DefaultMessageBusService.ShowMessage(EventMessages.DisplayLoadFightEditor(viewModel));

                return;
            }

            // With no active fight the editor creates fights instead of editing one. On OK the
            // day, sex and belt filters are cleared before creation.
            if (ActiveFight == null)
            {
                viewModel.Configure(false);
                var result = MessageBus.DefaultMessageBusService.ShowMessage(EventMessages.DisplayLoadFightEditor(viewModel));

                if (result == MessageResult.OK)
                {
                    viewModel.DaySelected = null;
                    viewModel.SexSelected = null;
                    viewModel.BeltSelected = null;

                    if (viewModel.DisciplineSelected != null)
                    {
                        // This returns false when every group or bracket has already loaded its
                        // fights onto its court.
                        if (FightCreationHandler.CreateFightsFromBrackets(viewModel))
                        {
                            FightsView.Refresh();
                            UpdateFightCount();
                            RaiseActiveFightChanged();
                            // After fights are created or changed, the selection goes back to the
                            // first visible fight.
                            FightsView.MoveCurrentToFirst();
                        }
                        else
                        {
                            MessageBus.DefaultMessageBusService.ShowMessage(EventMessages.DisplayMessage("Todos los Grupos/Cuadros han cargado sus Combates en su Pista correspondiente.", string.Empty, MessageButton.OK, MessageIcon.Information));
                        }
                    }
                    else
                    {
                        MessageBus.DefaultMessageBusService.ShowMessage(EventMessages.DisplayMessage("Todos los Grupos/Cuadros ya han sido cargados en las Pistas correspondientes.", string.Empty, MessageButton.OK, MessageIcon.Information));
                    }
                }

                return;
            }

            var fightDiscipline = BusinessDelegates.BusinessDelegates.GetDisciplineByFightDiscipline(Competition, ActiveFight.FightDiscipline);
            // The fight's discipline is matched to a sportsman first, and only when none is found
            // to a team.
            var sportsman = (from s in Competition.SportsmanDisciplines where s.Discipline == fightDiscipline select s.Sportsman).FirstOrDefault();
            
            if (sportsman != null)
            {
                viewModel.AddDiscipline(fightDiscipline, sportsman);
            }
            else
            {
                var team = (from teamDiscipline in Competition.TeamDisciplines where teamDiscipline.Discipline == fightDiscipline select teamDiscipline.Team).FirstOrDefault();
                viewModel.AddDiscipline(fightDiscipline, team);
            }

            viewModel.Configure(ActiveFight != null);
            viewModel.Initialize(ActiveFight);

            var result2 = MessageBus.DefaultMessageBusService.ShowMessage(EventMessages.DisplayEditFightWorkflow(viewModel));
            if (result2 == MessageResult.OK)
            {
                // DaySelected.Value throws if the editor returns OK with no day selected.
                BusinessDelegates.BusinessDelegates.GetFightHandler(Competition).UpdateFight(Competition, CurrentBracket, viewModel.DisciplineSelected.DisciplineModel, ActiveFight, viewModel.CourtSelected, viewModel.DaySelected.Value, viewModel.NumberBlue, viewModel.NumberRed);
                FightsView.Refresh();
                UpdateFightCount();
                RaiseActiveFightChanged();
                FightsView.MoveCurrentToFirst();
            }
        }

        /// <summary>
        /// Internals the initialize.
        /// </summary>
        protected override void InternalInitialize()
        {
            FightsView = new ListCollectionView(FightCollection);
            FightsView.Filter = new Predicate<object>(OnFilterFights);
            
            UpdateFightCount();
            UpdateColors();

            BuildCourtItems();
            BuildDayItems();

            ActiveCourt = new OptionModel<int> { Value = galdeDex.ActiveCourt };
            ActiveDay = new OptionModel<int> { Value = galdeDex.ActiveDay };

            // default active court = minimum court range
            if (FightCollection != null && FightCollection.Count > 0 && FightCollection.Any(f => f.Day == ActiveDay.Value && f.Court == ActiveCourt.Value) == false)
            {
                int? court = FightCollection.Where(f => f.Day == ActiveDay.Value).Select(f => (int?)f.Court).Min();
                
                if (court == null)
                {
                    court = FightCollection.Select(f => (int?)f.Court).Min();
                }

                ActiveCourt.Value = court ?? galdeDex.ActiveCourt;
            }

            // assign the day to the active fight
            if (ActiveFight != null)
            {
                // The active fight's day overrides the day read from the profile, even when that
                // day was just used above to pick the court.
                ActiveDay.Value = ActiveFight.Day;
            }

            // The resolved court and day are written back to the profile and saved, so the next
            // start opens on the same selection.
            galdeDex.ActiveCourt = ActiveCourt.Value;
            galdeDex.ActiveDay = ActiveDay.Value;
            galdeDex.SaveProfiles();

            // The flag is cleared only once the view, counts, colours and selection have all been
            // set up.
            galdeDex.NotifyActiveFightRequired = false;
        }

        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        public override void Refresh()
        {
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
            FightCollection.Clear();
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

            FightCollection.Remove((IFightModel)currentItem);

            FightCollection.ToList().ForEachWithIndex((f, i) => f.Number = index + i + 1);

            FightsView.Refresh();
            UpdateFightCount();

            RaiseActiveFightChanged();
        }

        /// <summary>
        /// Sets the fight order.
        /// </summary>
        private void SetFightOrder()
        {
        }

        /// <summary>
        /// Sets the winner.
        /// </summary>
        /// <param name="obj">The object.</param>
        private void SetWinner(object obj)
        {
        }

        /// <summary>
        /// Updates the colors.
        /// </summary>
        private void UpdateColors()
        {
            // ChangeSidesAtDay swaps the two sport colours between the blue and red corners.
            if (!galdeDex.ChangeSidesAtDay)
            {
                ColorBlue = BlueSportColor;
                ColorRed = RedSportColor;
            }
            else
            {
                ColorBlue = RedSportColor;
                ColorRed = BlueSportColor;
            }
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
        private AnyBindingProxy<int> CourtsProxy { get; set; }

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
        private AnyBindingProxy<int> DaysProxy { get; set; }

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
        public FightActivityViewModel ParentViewModel
        {
            // The base parent is cast to the exported FightActivityViewModel type.
            get { return (FightActivityViewModel)ViewModelUtilities.CastToExportedViewModel<FightActivityViewModel>(base.ParentViewModel); }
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
