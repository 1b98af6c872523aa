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
  using GaldeDex.IO;
  using GaldeDex.MVVM;
  using GaldeDex.Properties;
  using GaldeDex.Services.MVVM;

  public sealed class SortitionViewModel : SubDocumentViewModel,
    ISubDocumentViewModel<AttemptActivityViewModel>,
    IDisciplineViewModel,
    ISortitionViewModel
  {
    #region Fields

    State _state;

    IDeferrable _refreshTeamDisciplines;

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
      get { return ((ISupportParentViewModel)this).ParentViewModel as AttemptActivityViewModel; }
    }

    public int SelectedIndex { get; set; }

    public ObservableCollection<IDisciplineModel> SportDisciplineItems { get; set; }

    public ListCollectionView SportDisciplineItemsViewM { get; set; }

    public ListCollectionView SportDisciplineItemsViewF { get; set; }

    public ObservableCollection<ITeamDisciplineModel> TeamDisciplines { get; set; }

    public ListCollectionView TeamDisciplinesView { get; set; }

    #endregion

    #region Explicit Interface Methods

    #region ISubDocumentViewModel

    public override void OnActivate()
    {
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
      SportDisciplineItemsViewF.Refresh();
      SportDisciplineItemsViewM.Refresh();

      if (ActiveAgeItemModel != null)
        RefreshTeamDisciplines();
    }

    public override void OnDestroy()
    {
      // The database layer is closed before the base teardown runs.
      DatabaseLayer.Close();

      base.OnDestroy();
    }

    bool OnFilterSportDisciplineItemsM(object obj)
    {
      var item = (IDisciplineModel)obj;

      return false;
    }

    bool OnFilterSportDisciplineItemsF(object obj)
    {
      var item = (IDisciplineModel)obj;

      return false;
    }

    #endregion

    #region Other

    public void Activate(
      IAgeModel ageItemModel,
      IDisciplineModel disciplineItemModel)
    {
      // As with a click, any saved selection is restored before the requested age and discipline
      // are looked up by id. First throws if either id is missing.
      if (ActiveSportDisciplineItem != null)
        RestoreState();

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
        var winData = DatabaseLayer.GetWing(
          ActiveSportDisciplineItem,
          Gender.Aggregate);

        if (winData == null)
        {
          MessageService.ShowMessage(
            MessageType.Information,
            "Итоговый протокол взвешивания не доступен в БД.");

          return;
        }

        var activitiesViewModel =
          ParentViewModel.ParentViewModel;

        var reportByWingViewModel =
          activitiesViewModel.ReportByWingViewModel;

        // The weigh-in report is loaded only once and then reused, so later checks read the same
        // report object.
        if (reportByWingViewModel.Report == null)
        {
          reportByWingViewModel.Data = new DataSet();
          reportByWingViewModel.Data.ReadXml(winData.FilePath);
          reportByWingViewModel.OpenCollareFinalWingProtocol.Execute();
        }

        // First throws if the report has no FindLot parameter. The catch below turns that into an
        // error message.
        var lot = reportByWingViewModel.Report
          .GetParameters("FindLot").First();

        var reportTeamLotsViewModel =
          activitiesViewModel.ReportTeamLotsViewModel;

        // The team lots report is opened once with an empty data set.
        if (reportTeamLotsViewModel.Report == null)
        {
          reportTeamLotsViewModel.Data = new DataSet();
          reportTeamLotsViewModel.OpenCollareTeamLotsReport.Execute();
        }

        var error = LotValidator.Validate(
          DatabaseLayer,
          lot,
          ActiveSportDisciplineItem,
          ActiveAgeItemModel);

        // A message is shown only when validation finds no error.
        if (error == null)
          MessageService.ShowMessage(
            MessageType.Information,
            "Ошибок жеребьевки не обнаружено.");
      }
      catch (Exception e)
      {
        // The message and stack trace are logged before the user sees the error text.
        LoggingService.Debug(e.Message);
        LoggingService.Debug(e.StackTrace);
        MessageService.ShowMessage(
          MessageType.Error,
          e.Message);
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
      var teamDisciplines =
        from td in TeamDisciplines
        where td.AgeId == ActiveAgeItemModel.Id &&
          td.DisciplineId == ActiveSportDisciplineItem.Id
        select td;

      foreach (var teamDiscipline in teamDisciplines)
      {
        teamDiscipline.Lot = null;
        teamDiscipline.Category = null;
      }
    }

    void Sort()
    {
      // Lot assignment and the database update share one transaction, so the lots are written
      // together on commit.
      var transaction = DatabaseLayer.ConnectionManager.BeginTransaction(
       (SQLiteDBTransaction t) => { });

      LotService.Sort(
        TeamDisciplines.ToArray(),
        TeamDisciplines.Where(td => td.DisciplineId == ActiveSportDisciplineItem.Id &&
            td.AgeId == ActiveAgeItemModel.Id)
          .ToArray());

      DatabaseLayer.UpdateTeamDisciplines(
        transaction,
        TeamDisciplines
          .Where(td => td.DisciplineId == ActiveSportDisciplineItem.Id &&
            td.AgeId == ActiveAgeItemModel.Id));

      DatabaseLayer.CommitTransaction(transaction);

      // Error flags are recomputed from the new lots after the commit.
      RefreshLotErrors();
    }

    void SortAll()
    {
      var transaction = DatabaseLayer.ConnectionManager.BeginTransaction(
       (SQLiteDBTransaction t) => { });

      // Refreshing the team list is put off for the whole loop, so it runs once when the scope is
      // disposed and not once per discipline and age.
      using (DeferRefreshTeamDisciplines())
      {
        foreach (var age in AgeItems)
          foreach (var discipline in SportDisciplineItems.Where(IsSupportedDiscipline))
          {
            var teamDisciplines = DatabaseLayer.GetTeamDisciplines(
              AllianceItem.TournamentId,
              discipline,
              age);

            // Each call gets the full team list as context along with the slice for one discipline
            // and age that it assigns lots to.
            LotService.Sort(
              TeamDisciplines.ToArray(),
              teamDisciplines);

            DatabaseLayer.UpdateTeamDisciplines(
              transaction,
              teamDisciplines);
          }

        // This call stays inside the deferral scope, so its refresh request is merged into the
        // single deferred refresh.
        OnActiveSportDisciplineItemChanged();
      }

      // The commit comes after the deferred refresh has run, and every discipline and age update
      // shares this one transaction.
      DatabaseLayer.CommitTransaction(transaction);

      RefreshLotErrors();
    }

    void Init()
    {
      TeamDisciplines = new ObservableCollection<ITeamDisciplineModel>();
      TeamDisciplinesView = new ListCollectionView(TeamDisciplines);
      TeamDisciplinesView.GroupDescriptions.Add(
        new PropertyGroupDescription("Discipline.Caption"));
      TeamDisciplinesView.GroupDescriptions.Add(
        new PropertyGroupDescription("Age.Caption"));

      AgeItems = new ObservableCollection<IAgeModel>();

      SportDisciplineItems = new ObservableCollection<IDisciplineModel>();
      // Both gender views are refreshed whenever the shared source collection changes.
      SportDisciplineItems.CollectionChanged += (o, e) =>
      {
        SportDisciplineItemsViewF.Refresh();
        SportDisciplineItemsViewM.Refresh();
      };

      SportDisciplineItemsViewM = new ListCollectionView(SportDisciplineItems);
      SportDisciplineItemsViewM.Filter = OnFilterSportDisciplineItemsM;

      SportDisciplineItemsViewF = new ListCollectionView(SportDisciplineItems);
      SportDisciplineItemsViewF.Filter = OnFilterSportDisciplineItemsF;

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

      // -1 means no row is selected.
      SelectedIndex = -1;
    }

    void ClickSportDiscipline(IDisciplineModel item)
    {
      // The saved selection is put back before the new discipline is made active.
      if (ActiveSportDisciplineItem != null)
        RestoreState();

      ActiveSportDisciplineItem = item;
      ActiveTeamDiscipline = TeamDisciplines.FirstOrDefault(td =>
        DatabaseLayer.TournamentId == td.TournamentId &&
        td.DisciplineId == item.Id);

      // Age groups that have no minimum are ordered by their maximum. First throws if no age group
      // passes the tournament's age filter for the clicked discipline's weights.
      var ageItem = AgeItems
        .OrderByDescending(a => a.Min ?? a.Max)
        .First(a =>
        {
          var dfo = DateTime.Now.Year - AlliceAge.Since;
          var filter = Discipline.GetAgeFilter(AlliceAge.Since, dfo);

          return filter(a.Min, a.Max, item.Weights);
        });

      // When the view has no rows, the age comes from the filter. Otherwise it is the first age
      // that already has a team entry for this discipline, and First throws if there is none.
      ActiveAgeItemModel =
        (TeamDisciplinesView.IsEmpty)
        ? ageItem
        : AgeItems.First(a =>
        {
          var td = TeamDisciplines.FirstOrDefault(t =>
            t.DisciplineId == item.Id &&
            t.AgeId == a.Id);

          return td != null;
        });

      RefreshLotErrors();
    }

    /// <summary>
    /// One deferrable is created lazily and shared, so nested Defer scopes wrap the same refresh.
    /// </summary>
    IDisposable DeferRefreshTeamDisciplines()
    {
      if (_refreshTeamDisciplines == null)
        _refreshTeamDisciplines = new Deferrable(RefreshTeamDisciplines);

      return _refreshTeamDisciplines.Defer();
    }

    protected override void InternalInitialize()
    {
      var dbFile = Settings.Default.DefaultTournamentDB;
      DatabaseLayer = new DatabaseLayer(dbFile);
      AlliceAge = DatabaseLayer.GetTournamentAge(AllianceItem);
    }

    public override void Refresh()
    {
      // The collections are cleared and reloaded without triggering a refresh of the team list in
      // between.
      using (DeferRefreshTeamDisciplines())
      {
        ClearCollections();
        RefreshDisciplineItems();
      }
    }

    void RefreshDisciplineItems()
    {
      var dbItems = DatabaseLayer.SportDisciplines;

      foreach (var item in dbItems)
        SportDisciplineItems.Add(item);

      // Both collections must be non-empty here, because First throws on an empty sequence.
      ActiveAgeItemModel = AgeItems.First();
      ActiveSportDisciplineItem = SportDisciplineItems.First();
    }

    void RefreshLotErrors()
    {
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

        // Aggregate-gender disciplines and the other disciplines use different age bounds against
        // the discipline weights. The per-discipline check runs once for each matching age.
        var ageItems =
          from td in teamDisciplines
          join age in AgeItems on td.AgeId equals age.Id
          where discipline.Weights.Any(w => age.Min <= w && (age.Max ?? w) <= w)
            && discipline.Gender == Gender.Aggregate
            || discipline.Weights.Any(w => age.Max == null && age.Min <= w)
            && discipline.Gender != Gender.Aggregate
          select age;

        foreach (var age in ageItems)
          RefreshLotErrors(teamDisciplines, discipline);
      }
    }

    void RefreshLotErrors(
      IEnumerable<ITeamDisciplineModel> teamDisciplines,
      IDisciplineModel discipline)
    {
      // The flag is cleared first so that a discipline with no matching teams ends at 0.
      discipline.Error = 0;

      // Lots are ordered ascending, and a team with no lot sorts last through long.MaxValue. Real
      // is the 1-based position after sorting, so for lots 1, 2 and 5 the positions are 1, 2 and
      // 3.
      var error = teamDisciplines
        .OrderBy(td => td.Lot ?? long.MaxValue)
        .Select((td, i) => new
        {
          Left = td.Lot - 1,
          Right = td.Lot + 1,
          Lot = td.Lot,
          Real = i + 1,
          Actual = new List<int>()
        })
        .Scan((a, b) =>
        {
          // Each pair of neighbours is compared. Positions collected in Actual mark lots that do
          // not line up with their place in the order, and the squared sizes of these lists are
          // summed from a seed of 0.0.
          if (a.Left == b.Left)
            a.Actual.Add(b.Real);
          else if (a.Right == b.Real)
            b.Actual.Add(a.Real);
          else if (a.Lot != b.Real)
            b.Actual.AddRange(new[] { b.Real, a.Real });

          return b;
        }, 0.0, (a, b) => a + Math.Pow(b.Actual.Count, 2))
        .Select(r => new
        {
          Error = (r.Stage == 0)
            ? r.Result
            : r.Result / Math.Pow(r.Stage, 2),
          r.Value.Lot,
          r.Value.Actual
        })
        .Where(r => r.Lot != null && r.Lot != r.Error)
        .ToList();

      // The discipline's flag is all or nothing: it is 100 if any lotted team's lot differs from
      // the computed error value, and 0 otherwise.
      discipline.Error = error.Any() ? 100 : 0;
    }

    void RefreshTeamDisciplines()
    {
      // The list is emptied before ActualState fills it again.
      TeamDisciplines.Clear();

      ActualState();
    }

    void ResetActiveSportDisciplineItem()
    {
      ClearCollections();

      if (ActiveSportDisciplineItem == null)
      {
        AlliceAge = null;
        ActiveAgeItemModel = null;

        return;
      }

      AlliceAge = DatabaseLayer.GetTournamentAge(AllianceItem);
      var teamDisciplines = DatabaseLayer.GetTeamDisciplines(
        AllianceItem.TournamentId,
        ActiveSportDisciplineItem);
      var ages = teamDisciplines.Select(
        td => td.Age).Distinct().ToArray();

      // With an actual tournament age and an active age missing from the loaded entries, the
      // active age switches to the first loaded age. If there are no entries, it falls back to the
      // highest-id age group whose range covers one of the discipline's weights, where a null
      // maximum means no upper bound.
      if (AlliceAge.IsActual && ages.All(a => a.Id != ActiveAgeItemModel.Id))
        ActiveAgeItemModel = ages.FirstOrDefault() ??
          AgeItems.OrderByDescending(a => a.Id)
          .First(a => ActiveSportDisciplineItem.Weights.Any(
            w => a.Min <= w && (a.Max == null || w <= a.Max)));
      else
        ResetData(teamDisciplines);

      // Lot errors are computed before the team list is refreshed.
      RefreshLotErrors();
      RefreshTeamDisciplines();
    }

    void RestoreState()
    {
      // Without a saved state the current selection stays as it is.
      if (_state == null)
        return;

      ActiveAgeItemModel = _state.AgeItemModel;
      ActiveSportDisciplineItem = _state.SportDisciplineItemModel;
      SelectedIndex = _state.SelectedIndex;
    }

    void SaveState()
    {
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
    /// Snapshot of the selected age, discipline and list index taken by SaveState and put back by
    /// RestoreState.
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
