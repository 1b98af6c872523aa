/*
 * Runs the draw of lots for an attempt activity. Refresh copies the parent's ages, disciplines and
 * team entries into this page's own observable lists. The commands then act on those lists: Sort
 * draws lots for the active discipline, SortAll draws them for every discipline that has entries,
 * and ClearSortition empties the active discipline's lots. Each of these writes through one
 * database transaction, and after a draw the parent creates attempts and LotValidator rechecks the
 * lots. Refresh has to run before Activate or any command, because they look up or filter what it
 * loads.
 */
namespace GaldeDex.Activities.Attempt.ViewModel
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.ComponentModel;
  using System.Data;
  using System.Linq;
  using System.Windows.Data;
  using System.Windows.Input;
  using DevExpress.Mvvm;
  using DevExpress.Mvvm.UI;
  using GaldeDex.Activities.Generic.MVVM;
  using GaldeDex.Activities.Generic.ViewModel;
  using GaldeDex.Activities.ViewModel;
  using GaldeDex.Data;
  using GaldeDex.DataObjects;
  using GaldeDex.DataObjects.Logic;
  using GaldeDex.DataObjects.Model;
  using GaldeDex.MVVM;
  using GaldeDex.Properties;

  public sealed class SortitionViewModel : SubDocumentViewModel,
    ISubDocumentViewModel<AttemptActivityViewModel>,
    IDisciplineViewModel,
    ISortitionViewModel
  {
    #region Fields

    State _state;

    /// <summary>
    /// Created on first use by DeferRefreshTeamDisciplines and kept for later Defer scopes.
    /// </summary>
    IDeferrable _refreshTeamDisciplines;

    /// <summary>
    /// Two filtered views over SportDisciplineItems that split it by sex, plus a grouped view of
    /// the team entries; all are built by InitViews.
    /// </summary>
    ListCollectionView _sportDisciplineItemsViewM, _sportDisciplineItemsViewF, _teamDisciplinesView;

    /// <summary>
    /// True once the view has asked for the lists' views (InitViews).
    /// </summary>
    bool _viewsMade;

    #endregion

    #region Constructors

    public SortitionViewModel()
    {
      Init();
    }

    #endregion

    #region Public Properties

    public ICommand CheckSortitionCommand { get; set; }

    public ICommand ClearSortitionCommand { get; set; }

    public ICommand ClickSportDisciplineCommand { get; set; }

    public ICommand SortCommand { get; set; }

    public ICommand SortAllCommand { get; set; }

    public IAgeModel ActiveAgeItemModel { get; set; }

    public IDisciplineModel ActiveSportDisciplineItem { get; set; }

    public ITeamDisciplineModel ActiveTeamDiscipline { get; set; }

    public ObservableCollection<IAgeModel> AgeItems { get; set; }

    public AttemptActivityViewModel ParentViewModel
    {
      // Null when the parent is not an AttemptActivityViewModel, so DatabaseLayer and every
      // command that uses the parent need this page to sit under an attempt activity.
      get { return ((ISupportParentViewModel)this).ParentViewModel as AttemptActivityViewModel; }
    }

    /// <summary>
    /// The activity's competition database, where the lots are written.
    /// </summary>
    SQLiteDB DatabaseLayer
    {
      // Casts the parent's document to IDBProvider on each access, so that document must implement
      // it.
      get { return ((IDBProvider)ParentViewModel.Document).DB; }
    }

    public int SelectedIndex { get; set; }

    public ObservableCollection<IDisciplineModel> SportDisciplineItems { get; set; }

    public ListCollectionView SportDisciplineItemsViewM
    {
      // Reading any of the three views builds all of them on the first access.
      get { InitViews(); return _sportDisciplineItemsViewM; }
      set { _sportDisciplineItemsViewM = value; }
    }

    public ListCollectionView SportDisciplineItemsViewF
    {
      get { InitViews(); return _sportDisciplineItemsViewF; }
      set { _sportDisciplineItemsViewF = value; }
    }

    public ObservableCollection<ITeamDisciplineModel> TeamDisciplines { get; set; }

    public ListCollectionView TeamDisciplinesView
    {
      get { InitViews(); return _teamDisciplinesView; }
      set { _teamDisciplinesView = value; }
    }

    #endregion

    #region Explicit Interface Methods

    #region ISubDocumentViewModel

    public override void OnActivate()
    {
      // Lot errors are checked again each time the page becomes active, so a draw changed
      // elsewhere is flagged.
      RefreshLotErrors();
    }

    #endregion

    #endregion

    #region Methods

    #region Event Handling

    void OnActiveAgeItemModelChanged(IAgeModel oldAgeModel)
    {
      if (ActiveSportDisciplineItem != null)
        RefreshTeamDisciplines();
    }

    void OnActiveSportDisciplineItemChanged()
    {
      // The views are refreshed only once they exist, so this never causes them to be built.
      if (_viewsMade)
        RefreshSportDisciplineItemsViews();

      // The team entries are reloaded only when both an age and a discipline are active.
      if (ActiveAgeItemModel != null)
        RefreshTeamDisciplines();
    }

    void RefreshSportDisciplineItemsViews()
    {
      SportDisciplineItemsViewF.Refresh();
      SportDisciplineItemsViewM.Refresh();
    }

    public override void OnDestroy()
    {
    }

    bool OnFilterSportDisciplineItemsM(object obj)
    {
      var item = (IDisciplineModel)obj;

      // Anything that is not Woman, including any other Sex value, is shown in the M list, so each
      // discipline appears in exactly one of the two views.
      return item.Sex != SexConvert.Woman;
    }

    bool OnFilterSportDisciplineItemsF(object obj)
    {
      var item = (IDisciplineModel)obj;

      return item.Sex == SexConvert.Woman;
    }

    #endregion

    #region Other

    public void Activate(
      IAgeModel ageItemModel,
      IDisciplineModel disciplineItemModel)
    {
      if (ActiveSportDisciplineItem != null)
        RestoreState();

      // Both lookups match by Id, so this page's own instances become active rather than the ones
      // passed in. First throws when no item matches, so Refresh must already have loaded the
      // lists.
      ActiveAgeItemModel = AgeItems.First(
        a => a.Id == ageItemModel.Id);

      ActiveSportDisciplineItem = SportDisciplineItems.First(
        w => w.Id == disciplineItemModel.Id);
    }

    bool CanCheckSortition()
    {
      return true;
    }

    bool CanClearSortition()
    {
      return true;
    }

    bool CanSort()
    {
      return true;
    }

    bool CanSortAll()
    {
      return true;
    }

    void CheckSortition()
    {
      try
      {
        // The activity checks the draw of every discipline and lists the ones with errors in
        // its errors dialog, whose pick is made active here; a good draw is reported.
        if (ParentViewModel.CheckSortition(ParentViewModel.OnSoritionErrors))
          MessageBoxService.ShowMessage(
            Resources.SortitionHasNoErrors,
            Resources.SortitionCheck,
            MessageButton.OK,
            MessageIcon.Information);
      }
      catch (Exception e)
      {
        // The error is logged before the user sees its text.
        LogService.Error(e);
        MessageBoxService.ShowMessage(
          e.Message,
          Resources.SortitionCheck,
          MessageButton.OK,
          MessageIcon.Error);
      }
    }

    public override void ClearCollections()
    {
      AgeItems.Clear();
      SportDisciplineItems.Clear();
      TeamDisciplines.Clear();
    }

    void ClearSortition()
    {
      // This query is deferred and runs twice, once in the loop and once in the update. Because it
      // filters on DisciplineId and not on Lot, both runs yield the same entries. An active
      // discipline is required.
      var teamDisciplines =
        from td in TeamDisciplines
        where td.DisciplineId == ActiveSportDisciplineItem.Id
        select td;

      foreach (var teamDiscipline in teamDisciplines)
      {
        teamDiscipline.Lot = null;
      }

      // The emptied lots are written as the draw writes them.
      var transaction = DatabaseLayer.BeginTransaction();
      DatabaseLayer.UpdateTeamDisciplines(transaction, teamDisciplines);
      DatabaseLayer.CommitTransaction(transaction);
    }

    void Sort()
    {
      // The lots are drawn and written inside one transaction, which is committed before the
      // attempts are made and the errors rechecked.
      var transaction = DatabaseLayer.BeginTransaction();

      // The first argument is every team entry, used as context, and the second is the active
      // discipline's slice, which receives the lots.
      LotService.Sort(
        TeamDisciplines.ToArray(),
        TeamDisciplines.Where(td => td.DisciplineId == ActiveSportDisciplineItem.Id)
          .ToArray());

      DatabaseLayer.UpdateTeamDisciplines(
        transaction,
        TeamDisciplines
          .Where(td => td.DisciplineId == ActiveSportDisciplineItem.Id));

      DatabaseLayer.CommitTransaction(transaction);

      // The entries drawn get their attempts.
      ParentViewModel.CreateAttempts(
        TeamDisciplines.Where(td => td.DisciplineId == ActiveSportDisciplineItem.Id));

      RefreshLotErrors();
    }

    void SortAll()
    {
      var transaction = DatabaseLayer.BeginTransaction();

      // Refreshing the team list is put off for the whole loop, so it runs once when the scope is
      // disposed and not once per discipline.
      using (DeferRefreshTeamDisciplines())
      {
        // Only disciplines that have at least one team entry are drawn. A discipline with no
        // entries gets no lots and no attempts.
        foreach (var discipline in SportDisciplineItems.Where(IsSupportedDiscipline))
        {
          // The slice is captured as an array, so the same entries are sorted, written and given
          // attempts even if the list changes later.
          var teamDisciplines = TeamDisciplines
            .Where(td => td.DisciplineId == discipline.Id)
            .ToArray();

          // Each call gets the full team list as context along with the slice for one discipline
          // that it assigns lots to.
          LotService.Sort(
            TeamDisciplines.ToArray(),
            teamDisciplines);

          DatabaseLayer.UpdateTeamDisciplines(
            transaction,
            teamDisciplines);

          ParentViewModel.CreateAttempts(teamDisciplines);
        }

        // Once every discipline has been drawn, the sex views are refreshed, and the team list is
        // reloaded from the parent's teams when an age is active.
        OnActiveSportDisciplineItemChanged();
      }

      DatabaseLayer.CommitTransaction(transaction);

      RefreshLotErrors();
    }

    void Init()
    {
      TeamDisciplines = new ObservableCollection<ITeamDisciplineModel>();

      AgeItems = new ObservableCollection<IAgeModel>();

      SportDisciplineItems = new ObservableCollection<IDisciplineModel>();

      CheckSortitionCommand = new DelegateCommand(
        CheckSortition,
        CanCheckSortition);

      ClearSortitionCommand = new DelegateCommand(
        ClearSortition,
        CanClearSortition);

      ClickSportDisciplineCommand =
        new DelegateCommand<IDisciplineModel>(ClickSportDiscipline);

      SortCommand = new DelegateCommand(
        Sort,
        CanSort);

      SortAllCommand = new DelegateCommand(
        SortAll,
        CanSortAll);

      // Minus one is the usual no-selection index for list controls.
      SelectedIndex = -1;
    }

    /// <summary>
    /// The lists' views (WPF) are made when the view first asks for one of them, so the page
    /// is made, and draws, where WPF is absent.
    /// </summary>
    void InitViews()
    {
      if (_viewsMade)
        return;
      // The flag is set before the views are built because the view getters call InitViews
      // themselves. Setting it first makes those nested calls return at once instead of recursing.
      _viewsMade = true;

      TeamDisciplinesView = new ListCollectionView(TeamDisciplines);
      // Entries are grouped by discipline title and then by age title.
      TeamDisciplinesView.GroupDescriptions.Add(
        new PropertyGroupDescription("DisciplineTitle"));
      TeamDisciplinesView.GroupDescriptions.Add(
        new PropertyGroupDescription("Discipline.AgeModel.Title"));

      // Adding or removing a discipline refreshes both sex views so their filters are applied
      // again.
      SportDisciplineItems.CollectionChanged += (o, e) =>
      {
        SportDisciplineItemsViewF.Refresh();
        SportDisciplineItemsViewM.Refresh();
      };

      SportDisciplineItemsViewM = new ListCollectionView(SportDisciplineItems);
      SportDisciplineItemsViewM.Filter = OnFilterSportDisciplineItemsM;

      SportDisciplineItemsViewF = new ListCollectionView(SportDisciplineItems);
      SportDisciplineItemsViewF.Filter = OnFilterSportDisciplineItemsF;
    }

    void ClickSportDiscipline(IDisciplineModel item)
    {
      if (ActiveSportDisciplineItem != null)
        RestoreState();

      ActiveSportDisciplineItem = item;
      // The first entry of the clicked discipline becomes active, or null if it has none.
      ActiveTeamDiscipline = TeamDisciplines.FirstOrDefault(td =>
        td.DisciplineId == item.Id);

      // The discipline carries its age group.
      ActiveAgeItemModel = item.AgeModel ?? ActiveAgeItemModel;

      RefreshLotErrors();
    }

    IDisposable DeferRefreshTeamDisciplines()
    {
      // One DeferredAction, wrapping RefreshTeamDisciplines, is shared by every Defer scope.
      if (_refreshTeamDisciplines == null)
        _refreshTeamDisciplines = new DeferredAction(true, RefreshTeamDisciplines);

      return _refreshTeamDisciplines.Defer();
    }

    protected override void InternalInitialize()
    {
    }

    public override void Refresh()
    {
      // The refresh runs inside a deferral scope, and clearing comes first so the parent's items
      // are not added on top of the old ones.
      using (DeferRefreshTeamDisciplines())
      {
        ClearCollections();
        RefreshDisciplineItems();
      }
    }

    void RefreshDisciplineItems()
    {
      var dbItems = ParentViewModel.SportDisciplineItems;

      foreach (var item in dbItems)
        SportDisciplineItems.Add(item);
      foreach (var age in ParentViewModel.AgeItems)
        AgeItems.Add(age);

      // When a list is empty the matching active item becomes null.
      ActiveAgeItemModel = AgeItems.FirstOrDefault();
      ActiveSportDisciplineItem = SportDisciplineItems.FirstOrDefault();
      RefreshTeamDisciplines();
    }

    void RefreshLotErrors()
    {
      // The join returns a discipline once for each entry that matches it. A discipline with three
      // entries is therefore validated three times on the same slice. Disciplines without entries,
      // and entries whose discipline is not listed, are skipped.
      var disciplines = TeamDisciplines.Join(
        SportDisciplineItems,
        td => td.DisciplineId,
        wc => wc.Id,
        (td, wc) => wc);

      foreach (var discipline in disciplines)
      {
        var teamDisciplines =
          from td in TeamDisciplines
          where td.DisciplineId == discipline.Id
          select td;

        RefreshLotErrors(teamDisciplines, discipline);
      }
    }

    void RefreshLotErrors(
      IEnumerable<ITeamDisciplineModel> teamDisciplines,
      IDisciplineModel discipline)
    {
      // The discipline's flag is all or nothing: 100 when its lots are missing or repeated.
      LotValidator.Validate(teamDisciplines, discipline);
    }

    void RefreshTeamDisciplines()
    {
      // The list is cleared first so the refill does not duplicate entries.
      TeamDisciplines.Clear();

      ActualState();
    }

    /// <summary>
    /// Fills the list with the activity's team entries.
    /// </summary>
    void ActualState()
    {
      // Entries are added team by team, each in its team's own order.
      foreach (var td in ParentViewModel.Teams.SelectMany(t => t.TeamDisciplines))
        TeamDisciplines.Add(td);
    }

    /// <summary>
    /// A discipline is drawn when teams are entered in it.
    /// </summary>
    bool IsSupportedDiscipline(IDisciplineModel discipline)
    {
      return TeamDisciplines.Any(td => td.DisciplineId == discipline.Id);
    }

    void RestoreState()
    {
      // Returns without changes when no selection has been saved.
      if (_state == null)
        return;

      ActiveAgeItemModel = _state.AgeItemModel;
      ActiveSportDisciplineItem = _state.SportDisciplineItemModel;
      SelectedIndex = _state.SelectedIndex;
    }

    void SaveState()
    {
      // Takes a snapshot of the current selection for RestoreState to put back.
      _state = new State
      {
        AgeItemModel = ActiveAgeItemModel,
        SportDisciplineItemModel = ActiveSportDisciplineItem,
        SelectedIndex = SelectedIndex
      };
    }

    #endregion

    #region Nested Types

    /// <summary>
    /// Holds one saved selection: the age, the discipline and the list index.
    /// </summary>
    class State
    {
      internal IAgeModel AgeItemModel;

      internal IDisciplineModel SportDisciplineItemModel;

      internal int SelectedIndex;
    }

    #endregion

    #endregion
  }
}
