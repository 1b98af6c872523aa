using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using FastReport;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data.SQLite;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using GaldeDex.Activities.Generic.Model;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Activities.Generic.Views;
using GaldeDex.Web;
using GaldeDex.Controllers;
using GaldeDex.Data;
using GaldeDex.DataObjects;
using GaldeDex.DataObjects.Json.Put;
using GaldeDex.DataObjects.Model;
using GaldeDex.Files;
using GaldeDex.Model;
using GaldeDex.Model.Astra;
using GaldeDex.Model.Compsys;
using GaldeDex.MVVM;
using GaldeDex.Resources;
using GaldeDex.Services;

namespace GaldeDex.Activities.Generic.ViewModel
{
    public abstract class SingleActivityViewModel : ActivityViewModel, ISportDisciplineActivityViewModel
    {
        #region Constructor
        public SingleActivityViewModel()
            : base()
        {
            Init();
        }
        #endregion
        #region Methods

        private void Init()
        {
            ViewModels = new ObservableCollection<Activities.Generic.MVVM.ISubDocumentViewModel>();
        }

        #endregion
        #region Properties

        public ObservableCollection<ISubDocumentViewModel> ViewModels { get; set; }
        public ObservableCollection<IAgeModel> AgeItems { get; set; }
        public ObservableCollection<OptionModel<string>> ClubItems { get; set; }
        public ObservableCollection<OptionModel<string>> CountryItems { get; set; }
        public ObservableCollection<OptionModel<string>> DepartmentItems { get; set; }
        public ObservableCollection<OptionModel<string>> FedOkrugItems { get; set; }
        public ObservableCollection<OptionModel<string>> InfoItems { get; set; }
        public ObservableCollection<OptionModel<string>> LocationItems { get; set; }
        public ObservableCollection<OptionModel<string>> RegionItems { get; set; }
        public int SelectedIndex { get; set; }
        public ObservableCollection<ISexModel> SexItems { get; set; }
        public ObservableCollection<IDisciplineModel> SportDisciplineItems { get; set; }
        public ObservableCollection<OptionModel<string>> SportQualifItems { get; set; }
        public ObservableCollection<OptionModel<string>> TechQualifItems { get; set; }

        public ObservableCollection<OptionModel<string>> TrainerItems { get; set; }
        public ObservableCollection<IWinReasonModel> WinReasonItems { get; set; }

        #endregion

        #region Event Handlers
        private void Age_Modified(object sender, EventArgs e)
        {
            Modified = true;
        }

        /// <summary>
        /// Every add re-walks the whole AgeItems list, so each age gets its index and, for non-AGE
        /// types, its birth-date range recomputed in list order; order of the list therefore
        /// decides the dates.
        /// </summary>
        private void AgeItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                int count = 1;
                int temp = 0;
                bool first = false;

                // Handlers are attached to every item, not only the new ones, so an item already
                // in the list gains one more Age_Modified subscription on each later add.
                foreach (IAgeModel age in AgeItems)
                {
                    age.PropertyChanged += Age_Modified;
                    // Index follows list position starting at 1, so a reorder or insert shifts the
                    // index of every later age.
                    age.Index = SortIndex.GetIndex(count);

                    if (age.AgeType != (int)Globals.AGE_TYPE.AGE)
                    {
                        // Only the first YEARS or MONTHS age uses its own BirdthDayStart as the
                        // anchor; BirdthDayStart must have a value here or Value throws.
                        DateTime prev_date = age.BirdthDayStart.Value;

                        if (age.AgeType == (int)Globals.AGE_TYPE.YEARS)
                        {
                            // After the first dated age, later ages are anchored on 31 December of
                            // the year held in temp, not on their own stored start date.
                            if (first)
                            {
                                prev_date = new DateTime(temp, 12, 31);
                            }

                            // Example: anchor year 2024 with AgeFrom 10 and AgeTo 12 gives a start
                            // of 1 January 2014 and an end of 31 December 2012.
                            age.BirdthDayStart = new DateTime(prev_date.Year - (int)age.AgeFrom, 1, 1);
                            age.BirdthDayEnd = new DateTime(prev_date.Year - (int)age.AgeTo, 12, 31);

                            // Only the first dated age sets temp; with the example above temp
                            // becomes 2011, so every later YEARS age is anchored on 31 December
                            // 2011.
                            if (!first)
                            {
                                first = true;
                                temp = prev_date.Year - (int)age.AgeTo - 1;
                            }
                        }
                        else // MONTHS
                        {
                            if (first)
                            {
                                prev_date = new DateTime(temp, 12, 31);
                            }

                            // The offset reduces to minus AgeFrom months. Example: anchor 31
                            // December 2024 with AgeFrom 6 and AgeTo 18 gives a start of 30 June
                            // 2024 and an end of 31 December 2023.
                            age.BirdthDayStart = prev_date.AddMonths(((int)age.AgeTo - (int)age.AgeFrom) - (int)age.AgeTo);
                            age.BirdthDayEnd = prev_date.AddMonths(-(int)age.AgeTo);

                            if (!first)
                            {
                                first = true;
                                // For MONTHS the anchor year kept is the anchor's own year, unlike
                                // YEARS, which keeps the year just before the first age's end.
                                temp = prev_date.Year;
                            }
                        }
                    }

                    count++;
                }
            }

            // Removed ages lose their change handler and close any open sub-document bound to
            // them, so no editor outlives its data.
            if (e.OldItems != null)
            {
                foreach (IAgeModel age in e.OldItems)
                {
                    age.PropertyChanged -= Age_Modified;

                    OnAgeRemoved(age);
                }
            }
        }

        /// <summary>
        /// Every sub-document whose DataModel equals the removed item is closed. ToList takes a
        /// snapshot first, because closing a document may change ViewModels while it is being
        /// walked.
        /// </summary>
        protected virtual void OnAgeRemoved(IAgeModel ageModel)
        {
            var vms = from v in ViewModels
                      where v.DataModel != null &&
                            v.DataModel.Equals(ageModel)
                      select v;

            if (vms.Any())
            {
                vms.ToList().ForEach(vm => vm.DestroyViewDocument());
            }
        }

        protected virtual void OnDisciplineRemoved(IDisciplineModel discipline)
        {
            var vms = from v in ViewModels
                      where v.DataModel != null &&
                            v.DataModel.Equals(discipline)
                      select v;

            if (vms.Any())
            {
                vms.ToList().ForEach(vm => vm.DestroyViewDocument());
            }
        }

        /// <summary>
        /// Index 1 is the tab that needs the input-file list reloaded; any other selection leaves
        /// InfoItems as it is.
        /// </summary>
        private void OnSelectedIndexChanged()
        {
            if (SelectedIndex == 1)
                InitializeTools();
        }

        protected virtual void OnWinReasonRemoved(IWinReasonModel item)
        {
            var vms = from v in ViewModels
                      where v.DataModel != null &&
                            v.DataModel.Equals(item)
                      select v;

            if (vms.Any())
            {
                vms.ToList().ForEach(vm => vm.DestroyViewDocument());
            }
        }

        private void SportDiscipline_Modified(object sender, EventArgs e)
        {
            Modified = true;
        }

        /// <summary>
        /// As with ages, handlers go to every discipline in the list on each add, so items already
        /// present collect extra subscriptions.
        /// </summary>
        private void SportDisciplineItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (IDisciplineModel discipline in SportDisciplineItems)
                {
                    discipline.PropertyChanged += SportDiscipline_Modified;
                }
            }

            if (e.OldItems != null)
            {
                foreach (IDisciplineModel discipline in e.OldItems)
                {
                    discipline.PropertyChanged -= SportDiscipline_Modified;

                    OnDisciplineRemoved(discipline);
                }
            }
        }

        private void SubDocumentViewModel_Modified(object sender, EventArgs e)
        {
            Modified = true;
        }

        /// <summary>
        /// The brush shade is picked from the current millisecond, so the colour of the counter
        /// changes between updates without any timer.
        /// </summary>
        private void UpdateService_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

            if (e.PropertyName.Equals("SuccessCount"))
            {
                // Millisecond / 10 % 2 is even for about half of each 20 ms window, which gives
                // the bright shade. Otherwise the dark shade is used.
                if (DateTime.Now.Millisecond / 10 % 2 == 0)
                {
                    SuccessBrush = new SolidColorBrush(Color.FromArgb(255, 0, 255, 0));
                }
                else
                {
                    SuccessBrush = new SolidColorBrush(Color.FromArgb(255, 0, 102, 0));
                }

                SuccessText = "Сохр.: " + UpdateService.Instance.SuccessCount;
            }

            if (e.PropertyName.Equals("FailedCount"))
            {
                if (DateTime.Now.Millisecond / 10 % 2 == 0)
                {
                    FailedBrush = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                }
                else
                {
                    FailedBrush = new SolidColorBrush(Color.FromArgb(255, 102, 0, 0));
                }

                FailedText = "Ошибка: " + UpdateService.Instance.FailedCount;
            }
        }

        private void WinReason_Modified(object sender, EventArgs e)
        {
            Modified = true;
        }

        private void WinReasonItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (IWinReasonModel item in WinReasonItems)
                {
                    item.PropertyChanged += WinReason_Modified;
                }
            }

            if (e.OldItems != null)
            {
                foreach (IWinReasonModel item in e.OldItems)
                {
                    item.PropertyChanged -= WinReason_Modified;

                    OnWinReasonRemoved(item);
                }
            }
        }
        #endregion


        /// <summary>
        /// Moving the view model to index 0 makes it the first entry; Remove does nothing if the
        /// view model was not in the list.
        /// </summary>
        protected internal void ActivateViewModel(Activities.Generic.MVVM.ISubDocumentViewModel viewModel)
        {
            ViewModels.Remove(viewModel);
            ViewModels.Insert(0, viewModel);
        }


        protected override bool CanRefresh() { return true; }

        protected override bool CanSearch() { return true; }

        protected virtual void ClearCollections()
        {
            SportDisciplineItems.Clear();
            WinReasonItems.Clear();
            AgeItems.Clear();
        }

        /// <summary>
        /// The per-competition lists are rebuilt from scratch on every call, so data from an
        /// earlier collection is never carried over.
        /// </summary>
        protected override void CollectData(CompetitionObject comp)
        {
            comp.sex = new List<int?>();
            comp.sportDisciplines = new List<SportDisciplineObject>();
            comp.sportQualifType = new List<int?>();
            comp.techQualifType = new List<int?>();
            comp.winReason = new List<int?>();
            comp.ages = new List<AgeObject>();
            comp.teamCompetition = false;

            // Only exact DIVISION_NAME or DISCIPLINE_NAME types are taken here; subclasses of
            // either are left out.
            IEnumerable<ISubDocumentViewModel> list = ViewModels.Where(o => o.GetType() == typeof(DIVISION_NAME) || o.GetType() == typeof(DISCIPLINE_NAME));

            if (list != null && list.Any())
            {
                // When a DIVISION_NAME document is open, the discipline and age lists are also
                // rebuilt from what the discipline documents hold.
                if (list.Where(o => o is DIVISION_NAME).Any())
                {
                    // This first value is overwritten by the first discipline document in the
                    // loop, so it is used only when no discipline documents are open.
                    SportDisciplineModel model = ((DIVISION_NAME)list.Where(o => o is DIVISION_NAME).First()).DataModel;

                    List<IDisciplineModel> disciplinesList = new List<IDisciplineModel>();
                    List<IAgeModel> ageList = new List<IAgeModel>();

                    foreach (DISCIPLINE_NAME vm in list.Where(o => o is DISCIPLINE_NAME))
                    {
                        model = vm.DataModel as SportDisciplineModel;

                        // Any discipline with IndividualType 2 marks the whole competition as a
                        // team competition.
                        if (model.IndividualType == 2) { comp.teamCompetition = true; }

                        SportDisciplineObject disc = new SportDisciplineObject();
                        disc.disziplin_and_sportart = model.Type;
                        disc.disziplin_id = model.Id;
                        disc.distance = model.Distance;
                        disc.person_count = model.PersonCount;
                        disc.registration_fee = model.RegistrationFee;
                        disc.requirement = model.Requirement;
                        disc.individual_type = model.IndividualType;
                        disc.rounds = model.Rounds;
                        disc.scheduling = model.Scheduling;
                        disc.show_number = model.ShowNumber;
                        disc.swiss_rounds = model.SwissRounds;
                        disc.pl_count = model.PlCount;
                        disc.registration = model.Registration;
                        disc.brackets_dc = model.BracketsDC;

                        // Sparring type is copied only in this branch; the branch without a
                        // division document leaves sparring_type unset.
                        if (model.SparringType.HasValue)
                            disc.sparring_type = (int)model.SparringType;

                        if (model.WinReason.HasValue)
                            comp.winReason.Add(model.WinReason);

                        // DisciplineAge mixes sex and age entries; null items and items of any
                        // other type are skipped.
                        foreach (object obj in model.DisciplineAge)
                        {
                            if (obj != null && (obj is ISexModel))
                            {
                                disc.sex.Add((obj as ISexModel).Id);

                                // Sex ids stay unique in the competition, but comp.ages gets one
                                // entry per link, so an age shared by two disciplines appears
                                // twice.
                                if (!comp.sex.Contains((obj as ISexModel).Id))
                                    comp.sex.Add((obj as ISexModel).Id);
                            }
                            else if (obj != null && (obj is IAgeModel))
                            {
                                disc.ages.Add((obj as IAgeModel).Id);
                                comp.ages.Add(AgeObject.GetService().Get((obj as IAgeModel).Id));

                                if (!ageList.Contains((obj as IAgeModel)))
                                    ageList.Add((obj as IAgeModel));
                            }
                        }

                        comp.sportDisciplines.Add(disc);
                        disciplinesList.Add(model);
                    }

                    // The lists are replaced on the UI thread. The new collections carry no
                    // CollectionChanged handlers from this class.
                    InvokeOnUI(new Action(() => { AgeItems = new ObservableCollection<IAgeModel>(ageList); }));
                    InvokeOnUI(new Action(() => { SportDisciplineItems = new ObservableCollection<IDisciplineModel>(disciplinesList); }));
                }
                else
                {
                    foreach (DISCIPLINE_NAME vm in list.Where(o => o is DISCIPLINE_NAME))
                    {
                        SportDisciplineModel model = vm.DataModel as SportDisciplineModel;

                        if (model.IndividualType == 2) { comp.teamCompetition = true; }

                        SportDisciplineObject disc = new SportDisciplineObject();
                        disc.disziplin_and_sportart = model.Type;
                        disc.disziplin_id = model.Id;
                        disc.distance = model.Distance;
                        disc.person_count = model.PersonCount;
                        disc.registration_fee = model.RegistrationFee;
                        disc.requirement = model.Requirement;
                        disc.individual_type = model.IndividualType;
                        disc.rounds = model.Rounds;
                        disc.scheduling = model.Scheduling;
                        disc.show_number = model.ShowNumber;
                        disc.swiss_rounds = model.SwissRounds;
                        disc.pl_count = model.PlCount;
                        disc.registration = model.Registration;
                        disc.brackets_dc = model.BracketsDC;

                        if (model.WinReason.HasValue)
                            comp.winReason.Add(model.WinReason);

                        foreach (object obj in model.DisciplineAge)
                        {
                            if (obj != null && (obj is ISexModel))
                            {
                                disc.sex.Add((obj as ISexModel).Id);
                                if (!comp.sex.Contains((obj as ISexModel).Id))
                                    comp.sex.Add((obj as ISexModel).Id);
                            }
                            else if (obj != null && (obj is IAgeModel))
                            {
                                disc.ages.Add((obj as IAgeModel).Id);
                                comp.ages.Add(AgeObject.GetService().Get((obj as IAgeModel).Id));
                            }
                        }

                        comp.sportDisciplines.Add(disc);
                    }
                }

                if (SportQualifItems != null)
                {
                    foreach (OptionModel<string> item in SportQualifItems)
                    {
                        // Int32.Parse throws on an option id that is not numeric, which stops
                        // collection of the whole record.
                        comp.sportQualifType.Add(Int32.Parse(item.Id));
                    }
                }

                if (TechQualifItems != null)
                {
                    foreach (OptionModel<string> item in TechQualifItems)
                    {
                        comp.techQualifType.Add(Int32.Parse(item.Id));
                    }
                }
            }
        }

        protected virtual void InitializeDirectories()
        {
            // Reference lists are read once from the global data when the view starts;
            // InitializeTools alone refreshes only the input-file list.
            CountryItems = GlobalData.Instance.Countries.ToOptionCollectionNumeric();
            ClubItems = GlobalData.Instance.GetClubOptions();
            LocationItems = GlobalData.Instance.Locations.ToOptionCollectionNumeric();
            RegionItems = GlobalData.Instance.GetRegionOptions();
            FedOkrugItems = GlobalData.Instance.GetFedOkrugOptions();
            DepartmentItems = GlobalClass.Instance.GetDepartmentOptions();
            SportQualifItems = GlobalData.Instance.GetSportOptions();
            TechQualifItems = GlobalData.Instance.GetTechOptions();
            TrainerItems = GlobalData.Instance.Trainers.ToOptionCollection();
            SexItems = new ObservableCollection<ISexModel>(SexModel.GetService().Get());
            InfoItems = Tools.GetInpFiles();
        }

        protected virtual void InitializeTools()
        {
            InfoItems = Tools.GetInpFiles();
        }

        protected override void InternalInitialize(InvokeWithAnimationEventArgs args)
        {
            args.AnimationStoryboardName = "View_OnLoad";

            base.InternalInitialize(args);

            InitializeDirectories();
            InitializeTools();

            DialogService.ShowProgress(0);
            // Refresh runs under lock_object, the same lock RefreshInternal takes, so a refresh
            // from start-up cannot overlap another pass over the sub-documents.
            lock (lock_object)
            {
                Refresh();
            }
            DialogService.HideProgress();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // The handler is removed here so the shared UpdateService does not keep a closed view
            // model alive or call into it.
            if (UpdateService.Instance != null)
            {
                UpdateService.Instance.PropertyChanged -= UpdateService_PropertyChanged;
            }
        }

        protected virtual void OnRefresh()
        {

        }

        protected virtual void OnSave()
        {

        }


        protected override void Refresh()
        {
            DialogService.ShowProgress(0);

            RefreshAll();

            // The modified flag is cleared only when a CompetitionViewModel is open; otherwise any
            // change marker stays after a refresh.
            if (ViewModels.Any(o => o.GetType() == typeof(CompetitionViewModel)))
            {
                Modified = false;
            }

            DialogService.HideProgress();
        }

        protected override void RefreshAll()
        {
            InvokeOnUI(new Action(() => { RefreshInternal(); }));
        }

        /// <summary>
        /// Only SingleActivityDocumentViewModel sub-documents are refreshed; other open documents
        /// keep their current data.
        /// </summary>
        private void RefreshInternal()
        {
            lock (lock_object)
            {
                foreach (SingleActivityDocumentViewModel vm in ViewModels.Where(o => o is SingleActivityDocumentViewModel))
                    vm.RefreshAll();
            }
        }

        public override void Save()
        {
            DialogService.ShowProgress(0);

            SQLiteDBConnection connection = new SQLiteDBConnection();

            // The callback reads transaction_result to decide between the success and failure
            // messages, so Save_Transaction must set it before the callback runs.
            connection.ExecuteInTransaction(new Action<SQLiteDBTransaction>(Save_Transaction),
                log =>
                {
                    if (transaction_result)
                    {
                        DialogService.Instance.Invoke(new Action(
                            delegate
                            {
                                DialogService.ShowMessage(Languages.Translation.message_item_saved, Globals.APP_ID);
                            }
                        ));

                        InvokeOnUI(new Action(() => { OnSave(); }));

                        // Refresh comes before Modified is cleared, so a refresh that sets
                        // Modified does not leave the view marked as changed after a good save.
                        Refresh();

                        Modified = false;
                    }
                    else
                    {
                        DialogService.ShowError(Languages.Translation.message_saving_failed, Globals.APP_ID);
                    }

                    DialogService.HideProgress();
                });
        }

        protected override void Search()
        {
            // Only one search document is kept: an open one is moved to the front instead of
            // opening a second one.
            if (ViewModels.Any(o => o.GetType() == typeof(GroupSearchViewModel)))
            {
                SubDocumentViewModel vm = (SubDocumentViewModel)ViewModels.Where(o => o.GetType() == typeof(GroupSearchViewModel)).First();

                InvokeOnUI(new Action(() => ActivateViewModel(vm)));
            }
            else
            {
                GroupSearchViewModel vm = new GroupSearchViewModel();
                vm.MainViewModel = ViewModel;
                vm.ParentViewModel = this;
                vm.Tools = Tools;

                vm.ShowViewDocument();
            }
        }

        #region DbRelated Methods

        private void AddImportedRequisition(ISubDocumentViewModel vm)
        {
            if (vm is ImportViewModel)
            {
                OnImportMenager_RequisitionAdded(this, ((ImportViewModel)vm).DataModel);
            }
        }

        /// <summary>
        /// This must undo every subscription made in SubscribeSubDocument, or a closed sub-document
        /// keeps getting calls from this view model.
        /// </summary>
        private void UnsubscribeSubDocument(ISubDocumentViewModel vm)
        {
            if (vm is SingleActivityDocumentViewModel)
            {
                SingleActivityDocumentViewModel a_vm = (SingleActivityDocumentViewModel)vm;

                a_vm.ModifiedChanged -= SubDocumentViewModel_Modified;

                if (a_vm.IOClient != null)
                {
                    a_vm.IOClient.RequisitionAdded -= OnImportMenager_RequisitionAdded;
                }

                a_vm.ActivityManager.ActivityClosed -= OnSubDocumentViewModel_ActivityClosed;
            }
        }

        private void SubscribeSubDocument(ISubDocumentViewModel vm)
        {
            // temp is local, so every bookmark gets tag 1. The post-increment has no effect once
            // the method returns.
            int temp = 1;

            // The direct cast throws for any sub-document that is not a
            // SingleActivityDocumentViewModel, unlike the type check in UnsubscribeSubDocument.
            SingleActivityDocumentViewModel a_vm = (SingleActivityDocumentViewModel)vm;

            a_vm.ModifiedChanged += SubDocumentViewModel_Modified;

            if (a_vm.IOClient != null)
            {
                a_vm.IOClient.RequisitionAdded += OnImportMenager_RequisitionAdded;
            }

            a_vm.ActivityManager.ActivityClosed += OnSubDocumentViewModel_ActivityClosed;

            BookmarkData data = new BookmarkData(a_vm.Title) { Tag = temp++ };
            BookmarkItem item = new BookmarkItem { Bookmark = data };

            ((IDockContent)a_vm).BookmarkData = item;
        }

        private void SubscribeModifiedHandlers()
        {
            if (AgeItems != null)
            {
                // The foreach casts each item to the concrete model type, so an item of another
                // IAgeModel type throws here; the same holds for the two loops below.
                foreach (AgeModel model in AgeItems)
                {
                    if (model != null)
                    {
                        model.PropertyChanged += Age_Modified;
                    }
                }
            }

            if (SportDisciplineItems != null)
            {
                foreach (SportDisciplineModel model in SportDisciplineItems)
                {
                    if (model != null)
                    {
                        model.PropertyChanged += SportDiscipline_Modified;
                    }
                }
            }

            if (WinReasonItems != null)
            {
                foreach (WinReasonModel model in WinReasonItems)
                {
                    if (model != null)
                    {
                        model.PropertyChanged += WinReason_Modified;
                    }
                }
            }

            if (ViewModels != null)
            {
                foreach (ISubDocumentViewModel model in ViewModels)
                {
                    if (model != null)
                    {
                        model.PropertyChanged += SubDocumentViewModel_Modified;
                    }
                }
            }
        }

        /// <summary>
        /// RetrieveData waits until LoadData has set the wait handle, then resets
        /// transaction_result so a later call does nothing until LoadData runs again.
        /// </summary>
        private void RetrieveData(SQLiteDBTransaction transaction)
        {
            if (transaction_result)
            {
                // This blocks the calling thread until the UI-thread part of LoadData has
                // signalled. It must not run on the UI thread while that work is still queued.
                waitHandle.WaitOne();
                InvokeOnUI(new Action(() => { DoRetrieveData(transaction); }));

                transaction_result = false;
            }
        }

        private void LoadData(SQLiteDBTransaction transaction)
        {
            IList<AgeModel> ages = null;
            IList<SportDisciplineModel> disc = null;
            IList<WinReasonModel> winReasons = null;

            using (IMapper<AgeModel> mapper = Acm.DataMapperRegistry.GetMapper<AgeModel>())
            {
                ages = mapper.GetAllEntities(transaction);
            }

            IEnumerable<ISexModel> sex = SexModel.GetService().Get(transaction);

            using (IMapper<SportDisciplineModel> mapper = Acm.DataMapperRegistry.GetMapper<SportDisciplineModel>())
            {
                disc = mapper.GetAllEntities(transaction);
            }

            using (IMapper<WinReasonModel> mapper = Acm.DataMapperRegistry.GetMapper<WinReasonModel>())
            {
                winReasons = mapper.GetAllEntities(transaction);
            }

            if (ages != null && disc != null)
            {
                foreach (SportDisciplineModel disciplineModel in disc)
                {
                    // The requirements are copied to a list first, because the loop removes and
                    // re-adds each one to the collection it would otherwise be walking.
                    List<IDisciplineAgeReqModel> re = disciplineModel.DisciplineReqs.ToList();

                    foreach (IDisciplineAgeReqModel reqModel in re)
                    {
                        DisciplineAgeReqModel req = (DisciplineAgeReqModel)reqModel;
                        req.Discipline = disciplineModel;
                        // First throws if a requirement points to an age or sex that was not
                        // loaded in this transaction.
                        req.Age = ages.Where(o => o.Id == req.Age.Id).First();

                        req.Sex = sex.Where(o => o.Id == req.Sex.Id).First();

                        // Removing and then adding the item back re-inserts it after its age and
                        // sex have been replaced by the loaded instances.
                        disciplineModel.DisciplineReqs.Remove(req);
                        disciplineModel.DisciplineReqs.Add(req);
                    }
                }
            }

            InvokeOnUI(new Action(() =>
            {
                AgeItems = new ObservableCollection<IAgeModel>(ages);
                SexItems = new ObservableCollection<ISexModel>(sex);

                SportDisciplineItems = new ObservableCollection<IDisciplineModel>(disc);
                WinReasonItems = new ObservableCollection<IWinReasonModel>(winReasons);

                // The flag is set before the handle is signalled, so a thread woken by Set always
                // sees transaction_result as true.
                transaction_result = true;

                waitHandle.Set();
            }));
        }
        #endregion
    }
}
