/*
 * An abstract view model for one sport activity. It keeps observable lists of ages, sexes,
 * disciplines and win reasons, option lists drawn from the activity's sportsmen, and a list of
 * open sub-document view models. InternalInitialize fills the option lists, adds an import menu
 * item and calls Refresh. Refresh reloads the lists from the document's SQLite database on the
 * captured UI context and then refreshes each open sub-document. Property changes on list items
 * and sub-documents are forwarded to RaiseModified, and removing an age, discipline or win reason
 * destroys the sub-documents bound to it. Save runs the subclass's OnSave on that context,
 * reloads, and reports the outcome; CollectData copies the lists into a CompetitionObject.
 */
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
using GaldeDex.Data;
using GaldeDex.DataObjects;
using GaldeDex.DataObjects.Json.Put;
using GaldeDex.DataObjects.Model;
using GaldeDex.Model;
using GaldeDex.MVVM;
using GaldeDex.Properties;
using GaldeDex.Services;
using GaldeDex.ViewModel;
using System.IO;
using System.Threading;

namespace GaldeDex.Activities.Generic.ViewModel
{
    /// <summary>
    /// Subclasses provide the loading and saving through OnRefresh and OnSave, and may override the
    /// removal hooks and ClearCollections.
    /// </summary>
    public abstract class SingleActivityViewModel : ActivityViewModel, ISportDisciplineActivityViewModel
    {
        #region Constructor
        public SingleActivityViewModel()
            : base()
        {
            // Init runs in the constructor, so the synchronization context it captures belongs to
            // the thread that builds the view model.
            Init();
        }
        #endregion
        #region Methods

        private void Init()
        {
            // Only these five lists exist after construction; ClubItems, CountryItems and the
            // other option lists stay null until InitializeDirectories runs.
            ViewModels = new ObservableCollection<Activities.Generic.MVVM.ISubDocumentViewModel>();
            AgeItems = new ObservableCollection<IAgeModel>();
            SexItems = new ObservableCollection<ISexModel>();
            SportDisciplineItems = new ObservableCollection<IDisciplineModel>();
            WinReasonItems = new ObservableCollection<IWinReasonModel>();
            // SexItems gets no collection handler, so editing a sex item never marks the activity
            // modified.
            AgeItems.CollectionChanged += AgeItems_CollectionChanged;
            SportDisciplineItems.CollectionChanged += SportDisciplineItems_CollectionChanged;
            WinReasonItems.CollectionChanged += WinReasonItems_CollectionChanged;
            // InvokeOnUI uses this context; when it is null, actions run inline on the calling
            // thread.
            _uiContext = SynchronizationContext.Current;
        }

        /// <summary>
        /// Guards Refresh during initialization and the walk over ViewModels in RefreshInternal.
        /// Monitor locks are reentrant, so the nested lock taken by Refresh → RefreshAll →
        /// RefreshInternal on the same thread does not block.
        /// </summary>
        private readonly object lock_object = new object();
        private SynchronizationContext _uiContext;

        #endregion
        #region Properties

        /// <summary>
        /// ActivateViewModel moves a view model to index 0, so the front of this list is the one
        /// activated most recently.
        /// </summary>
        public ObservableCollection<ISubDocumentViewModel> ViewModels { get; set; }
        public ObservableCollection<IAgeModel> AgeItems { get; set; }
        public ObservableCollection<OptionModel<string>> ClubItems { get; set; }
        public ObservableCollection<OptionModel<string>> CountryItems { get; set; }
        public ObservableCollection<OptionModel<string>> DepartmentItems { get; set; }
        public ObservableCollection<OptionModel<string>> FedOkrugItems { get; set; }
        public ObservableCollection<OptionModel<string>> InfoItems { get; set; }
        public ObservableCollection<OptionModel<string>> LocationItems { get; set; }
        public ObservableCollection<OptionModel<string>> RegionItems { get; set; }
        /// <summary>
        /// Setting this to 1 reloads the request-file list through InitializeTools.
        /// </summary>
        public int SelectedIndex
        {
            get { return GetProperty(() => SelectedIndex); }
            set { SetProperty(() => SelectedIndex, value, OnSelectedIndexChanged); }
        }
        public ObservableCollection<ISexModel> SexItems { get; set; }
        public ObservableCollection<IDisciplineModel> SportDisciplineItems { get; set; }
        public ObservableCollection<OptionModel<string>> SportQualifItems { get; set; }
        public ObservableCollection<OptionModel<string>> TechQualifItems { get; set; }

        public ObservableCollection<OptionModel<string>> TrainerItems { get; set; }
        public ObservableCollection<IWinReasonModel> WinReasonItems { get; set; }

        /// <summary>
        /// UpdateService_PropertyChanged sets these four properties from the shared success and
        /// failure counters.
        /// </summary>
        public Brush SuccessBrush { get; set; }
        public string SuccessText { get; set; }
        public Brush FailedBrush { get; set; }
        public string FailedText { get; set; }

        #endregion

        #region Event Handlers
        private void Age_Modified(object sender, EventArgs e)
        {
            RaiseModified();
        }

        /// <summary>
        /// Every add re-walks the whole AgeItems list.
        /// </summary>
        private void AgeItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // ObservableCollection.Clear raises a Reset with null OldItems. Clearing, as Fill
            // does, therefore neither unsubscribes items nor calls OnAgeRemoved; only Remove and
            // Replace reach the branch below.
            if (e.NewItems != null)
            {
                foreach (IAgeModel age in AgeItems)
                {
                    age.PropertyChanged += Age_Modified;
                }
            }

            if (e.OldItems != null)
            {
                foreach (IAgeModel age in e.OldItems)
                {
                    age.PropertyChanged -= Age_Modified;

                    // Closes each sub-document whose DataModel equals the removed age.
                    OnAgeRemoved(age);
                }
            }
        }

        protected virtual void OnAgeRemoved(IAgeModel ageModel)
        {
            // The query is deferred, so Any and ToList each walk ViewModels. ToList takes a
            // snapshot first, so the destroy calls do not run while ViewModels is being
            // enumerated.
            var vms = from v in ViewModels
                      where v.DataModel != null &&
                            v.DataModel.Equals(ageModel)
                      select v;

            if (vms.Any())
            {
                vms.ToList().ForEach(vm => vm.DestroyViewDocument());
            }
        }

        /// <summary>
        /// Matching uses the model's Equals, so which sub-documents close depends on how the
        /// discipline type defines equality.
        /// </summary>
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

        private void OnSelectedIndexChanged()
        {
            // Only index 1 does anything here; it reloads InfoItems from the requests folder.
            if (SelectedIndex == 1)
                InitializeTools();
        }

        /// <summary>
        /// Same rule as OnAgeRemoved, applied to win reasons.
        /// </summary>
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
            RaiseModified();
        }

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
            RaiseModified();
        }

        private void UpdateService_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

            if (e.PropertyName.Equals("SuccessCount"))
            {
                // The brush alternates with the clock's hundredths of a second. At 345 ms, 34 % 2
                // = 0 gives the bright colour; at 355 ms, 35 is odd and gives the darker one.
                if (DateTime.Now.Millisecond / 10 % 2 == 0)
                {
                    SuccessBrush = new SolidColorBrush(Color.FromArgb(255, 0, 255, 0));
                }
                else
                {
                    SuccessBrush = new SolidColorBrush(Color.FromArgb(255, 0, 102, 0));
                }

                // The label carries the current SuccessCount read from the shared UpdateService
                // instance.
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

                // The label carries the current FailedCount, built the same way as the success
                // text.
                FailedText = "Ошибка: " + UpdateService.Instance.FailedCount;
            }
        }

        private void WinReason_Modified(object sender, EventArgs e)
        {
            RaiseModified();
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
        /// If the view model is absent, Remove returns false and it is simply inserted. For
        /// example, activating C in [A, B, C] gives [C, A, B].
        /// </summary>
        protected internal void ActivateViewModel(Activities.Generic.MVVM.ISubDocumentViewModel viewModel)
        {
            ViewModels.Remove(viewModel);
            ViewModels.Insert(0, viewModel);
        }


        /// <summary>
        /// Refresh and Search are always available to this activity.
        /// </summary>
        protected override bool CanRefresh() { return true; }

        protected override bool CanSearch() { return true; }

        /// <summary>
        /// Clear raises Reset, so the per-item removal hooks do not run and no sub-document is
        /// destroyed by this.
        /// </summary>
        protected virtual void ClearCollections()
        {
            SportDisciplineItems.Clear();
            WinReasonItems.Clear();
            AgeItems.Clear();
        }

        /// <summary>
        /// Each call replaces these lists with new empty ones, so nothing from an earlier
        /// collection into the same comp survives.
        /// </summary>
        protected override void CollectData(CompetitionObject comp)
        {
            comp.sex = new List<int?>();
            comp.sportDisciplines = new List<SportDisciplineObject>();
            comp.sportQualifType = new List<int?>();
            comp.techQualifType = new List<int?>();
            comp.winReason = new List<int?>();
            comp.ages = new List<AgeObject>();
            comp.teamCompetition = Activity.IsTeam;

            foreach (IWinReasonModel item in WinReasonItems)
            {
                // Win reason ids are added in list order, one per item, without de-duplication.
                comp.winReason.Add((int?)item.Id);
            }

            // The activity's disciplines are taken here.
            IEnumerable<IDisciplineModel> list = SportDisciplineItems;

            // The qualification lists are filled only inside this block. An activity with no
            // disciplines therefore sends empty sportQualifType and techQualifType lists.
            if (list != null && list.Any())
            {
                    foreach (IDisciplineModel model in list)
                    {
                        SportDisciplineObject disc = new SportDisciplineObject();
                        disc.disziplin_id = model.Id;

                        // Sex ids stay unique in the competition, but comp.ages gets one entry per
                        // discipline, so an age shared by two disciplines appears twice.
                        int sex;
                        // The sex id is a string parsed to int, so "2" becomes 2. A non-numeric id
                        // leaves both the discipline's and the competition's sex lists without
                        // that entry.
                        if (model.SexModel != null && int.TryParse(model.SexModel.Id, out sex))
                        {
                            disc.sex.Add(sex);
                            if (!comp.sex.Contains(sex))
                                comp.sex.Add(sex);
                        }
                        if (model.AgeModel != null)
                        {
                            disc.ages.Add(model.AgeModel.Id);
                            comp.ages.Add(new AgeObject(model.AgeModel));
                        }

                        comp.sportDisciplines.Add(disc);
                    }

                // SportQualifItems is null until InitializeDirectories has run; an empty list adds
                // nothing.
                if (SportQualifItems != null)
                {
                    foreach (OptionModel<string> item in SportQualifItems)
                    {
                        // Int32.Parse throws on an option value that is not numeric, which stops
                        // collection of the whole record.
                        comp.sportQualifType.Add(Int32.Parse(item.Value));
                    }
                }

                if (TechQualifItems != null)
                {
                    foreach (OptionModel<string> item in TechQualifItems)
                    {
                        // Same parse rule as the sport qualifications: one non-numeric value
                        // throws and stops the whole collection.
                        comp.techQualifType.Add(Int32.Parse(item.Value));
                    }
                }
            }
        }

        protected virtual void InitializeDirectories()
        {
            // Reference lists are read once from the activity's sportsmen when the view starts;
            // InitializeTools alone refreshes only the input-file list.
            var db = Document.DB;
            // Each call opens and disposes its own select-distinct command for one sportsmen
            // column.
            CountryItems = SportsmenOptions(db, "country");
            ClubItems = SportsmenOptions(db, "club");
            LocationItems = SportsmenOptions(db, "location");
            RegionItems = SportsmenOptions(db, "region");
            FedOkrugItems = SportsmenOptions(db, "fedokrug");
            DepartmentItems = SportsmenOptions(db, "department");
            SportQualifItems = SportsmenOptions(db, "sportqualif");
            TechQualifItems = SportsmenOptions(db, "techqualif");
            TrainerItems = SportsmenOptions(db, "trainer");
            // SexItems keeps its instance and is refilled in place, while the other lists here are
            // replaced with new collections.
            Fill(SexItems, db.GetSexModels());
            InfoItems = GetInpFiles();
        }

        /// <summary>
        /// The ObservableCollection constructor copies the sequence at once, so every row is read
        /// before the using block disposes the command. Each distinct value serves as both title
        /// and value.
        /// </summary>
        private ObservableCollection<OptionModel<string>> SportsmenOptions(SQLiteDB db, string fieldName)
        {
            using (var command = db.OpenSportsmenSelectDistinct(fieldName))
                return new ObservableCollection<OptionModel<string>>(db.ReadSportsmenForActivityDistinct(command, Activity.Id.Value)
                    .Select(v => new OptionModel<string> { Title = v, Value = v }));
        }

        /// <summary>
        /// The request files waiting in the requests folder.
        /// </summary>
        private ObservableCollection<OptionModel<string>> GetInpFiles()
        {
            // A missing folder yields an empty list rather than an exception. Only the folder's
            // top level is searched; each item shows the file name and keeps the full path as its
            // value.
            var folder = Document.EnvironmentService.RequestsDir;
            return new ObservableCollection<OptionModel<string>>((Directory.Exists(folder) ? Directory.GetFiles(folder, "*.rqe") : new string[0])
                .Select(f => new OptionModel<string> { Title = Path.GetFileName(f), Value = f }));
        }

        protected virtual void InitializeTools()
        {
            InfoItems = GetInpFiles();
        }

        protected override void InternalInitialize(InvokeWithAnimationEventArgs args)
        {
            args.AnimationStoryboardName = "View_OnLoad";

            // The option lists are read before Refresh, so the directory data exists when the
            // sub-documents refresh.
            InitializeDirectories();
            // The reference data of the activity's kind is read from a file named after the table
            // it fills, e.g. "sport_discipline.xlsx".
            Directories?.Add(new MenuItemModel { Header = Resources.ImportInitialData, ItemCommand = new DelegateCommand(ImportDictionaries) });
            InitializeTools();

            // Holds lock_object while the first load runs.
            lock (lock_object)
            {
                Refresh();
            }
        }

        private void ImportDictionaries()
        {
            // An empty filter lets the dialog offer any file.
            ImportFileDialogService.Filter = string.Empty;
            ImportFileDialogService.Title = Resources.ImportInitialData;
            if (ImportFileDialogService.ShowDialog())
            {
                // Activity.Id.Value throws when the activity has no id, so import needs an
                // activity that already has an id.
                GetService<IImportService>(ImportService.ServiceName).ImportDictionaries(Document.DB, Activity.Id.Value, Activity.Type, ImportFileDialogService.GetFullFileName());
                // The lists are read again, as after a request import: the imported win reasons are the activity's.
                Refresh();
            }
        }

        public override void OnDestroy()
        {
            // The handler is removed here so the shared UpdateService does not keep a closed view
            // model alive or call into it; the base clears the services after.
            if (UpdateService != null && UpdateService.Instance != null)
            {
                UpdateService.Instance.PropertyChanged -= UpdateService_PropertyChanged;
            }
            base.OnDestroy();
        }

        /// <summary>
        /// Empty hook; subclasses load their own data here after LoadData has refilled the shared
        /// lists.
        /// </summary>
        protected virtual void OnRefresh()
        {

        }

        /// <summary>
        /// Empty hook; Save calls it on the UI context and waits for it to finish before reloading.
        /// </summary>
        protected virtual void OnSave()
        {

        }


        /// <summary>
        /// The activity's data is read again from the document's database, the activity loads its
        /// own (OnRefresh) and the open sub-documents refresh; the title loses its change marker,
        /// since what it marked is read again.
        /// </summary>
        protected override void Refresh()
        {
            // Without an activity or a document, nothing is reloaded and the title is left
            // unchanged.
            if (Activity == null || Document == null)
                return;

            // LoadData fills the lists through a synchronous Send, so they are current by the time
            // OnRefresh runs.
            LoadData(Document.DB);
            OnRefresh();
            RefreshAll();

            // The modified flag is cleared only when the activity's competition page (each kind
            // has its own of that name) is open; otherwise it stays after a refresh.
            if (ViewModels.Any(o => o.GetType().Name == nameof(Attempt.ViewModel.CompetitionViewModel)))
            {
                Activity.ResetModified();
            }
            // The title is set back to the plain activity name.
            Title = Activity.Name;
        }

        protected override void RefreshAll()
        {
            // Sub-document refreshes are marshalled to the captured context.
            InvokeOnUI(new Action(() => { RefreshInternal(); }));
        }

        /// <summary>
        /// Every open sub-document is refreshed.
        /// </summary>
        private void RefreshInternal()
        {
            lock (lock_object)
            {
                foreach (ISubDocumentViewModel vm in ViewModels)
                    vm.Refresh();
            }
        }

        /// <summary>
        /// The activity writes its data to the document's database (OnSave), then reads it again;
        /// a good save is reported, a failure is reported and leaves the activity modified.
        /// </summary>
        public override void Save()
        {
            try
            {
                // OnSave runs on the UI context, and InvokeOnUI returns only after it completes,
                // so Refresh then reads back what was written.
                InvokeOnUI(new Action(() => { OnSave(); }));

                Refresh();

                // This clears the modified flag whichever sub-documents are open, unlike Refresh,
                // which clears it only while the competition page is open.
                Activity.ResetModified();
                MessageBoxService?.ShowMessage(Resources.Done, Resources.Save, MessageButton.OK, MessageIcon.Information);
            }
            catch (Exception ex)
            {
                // If OnSave or Refresh throws, ResetModified and the success message are skipped.
                LogService?.LogError(GetType(), ex);
                MessageBoxService?.ShowMessage(ex.Message, Resources.Saving, MessageButton.OK, MessageIcon.Error);
            }
        }

        /// <summary>
        /// The dialog lists the activity's sportsmen; the one picked opens his entry's edit dialog.
        /// </summary>
        protected override void Search()
        {
            var vm = new SearchViewModel();
            vm.SetParentViewModel(this);
            // The cast assumes this is a TeamActivityViewModel with these attribute types; any
            // other subclass gets an InvalidCastException here.
            var teams = ((TeamActivityViewModel<TeamAttributeModel, SportsmanAttributeModel>)this).Teams;
            ((ISupportParameter)vm).Parameter = new ObservableCollection<ISearchItem>(teams.SelectMany(t => t.Sportsmans.Select(s => new SportsmanSearchItem(t, s))));
            // The search view model is the message recipient, and the Sender check ignores replies
            // raised by other search dialogs.
            Messenger.Default.Register<RequestEvent<ISearchItem, ISearchItem>>(vm, e =>
            {
                if (e.Sender == vm)
                    EditSearched(((SportsmanSearchItem)e.Value).Team, ((SportsmanSearchItem)e.Value).Sportsman);
            });
            vm.Initialize();
            // The dialog is shown through the window service registered as "searchDialog".
            GetService<IWindowService>("searchDialog").Show(vm);
        }

        private void EditSearched(ITeamModel<TeamAttributeModel, SportsmanAttributeModel> original, ISportsmanModel sportsman)
        {
            // The team is cloned, so the edit dialog works on a copy while the original is passed
            // by ref. If the sportsman is not in the original team, IndexOf gives -1 and
            // ElementAtOrDefault returns null.
            var team = ((ICloneable<ITeamModel<TeamAttributeModel, SportsmanAttributeModel>>)original).Clone();
            // The sportsman dialog shows the copy of the sportsman picked.
            var picked = team.Sportsmans.ElementAtOrDefault(original.Sportsmans.IndexOf((ISportsmanModel<SportsmanAttributeModel>)sportsman));
            (this as IFightActivityViewModel)?.EditTeam(team, ref original, false, null, picked);
            (this as IAttemptActivityViewModel)?.EditTeam(team, ref original, false);
        }

        #region DbRelated Methods

        /// <summary>
        /// Each call adds handlers without removing any. The loops cast every item to its concrete
        /// class, so an item of any other IAgeModel, IDisciplineModel or IWinReasonModel type
        /// throws InvalidCastException.
        /// </summary>
        private void SubscribeModifiedHandlers()
        {
            if (AgeItems != null)
            {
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
                foreach (DisciplineModel model in SportDisciplineItems)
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
                // Sub-document changes are forwarded only for view models present at the last
                // load; one added later is not forwarded until the next LoadData.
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
        /// The activity's ages, sexes, disciplines and win reasons are read again from the
        /// database; each discipline gets the loaded age and sex it names.
        /// </summary>
        protected virtual void LoadData(SQLiteDB db)
        {
            // Requires the activity to have an id; Value throws otherwise.
            long activity_id = Activity.Id.Value;
            IList<IAgeModel> ages = db.GetAgeModels(activity_id);
            IList<IDisciplineModel> disc = db.GetDisciplineModels(activity_id);
            IList<IWinReasonModel> winReasons = db.GetWinReasonModels(activity_id);
            IEnumerable<ISexModel> sex = db.GetSexModels();

            // The loop casts each discipline to DisciplineModel, since only that class exposes
            // AgeCat and Sex.
            foreach (DisciplineModel disciplineModel in disc)
            {
                // An AgeCat matching no loaded age leaves AgeModel null, and CollectData then
                // records no age for that discipline.
                disciplineModel.AgeModel = ages.FirstOrDefault(o => o.Id == disciplineModel.AgeCat);
                // A Sex matching no loaded sex leaves SexModel null, so the discipline is
                // collected without a sex.
                disciplineModel.SexModel = sex.FirstOrDefault(o => o.Id == disciplineModel.Sex);
            }

            InvokeOnUI(new Action(() =>
            {
                // The lists are filled again in place, so bindings and the change handlers stay.
                Fill(AgeItems, ages);
                // The sexes are not tied to the activity; every activity reads the same list.
                Fill(SexItems, sex);
                Fill(SportDisciplineItems, disc);
                Fill(WinReasonItems, winReasons);
                SubscribeModifiedHandlers();
            }));
        }

        /// <summary>
        /// Clear raises Reset, then each Add raises an Add event. For a list with a collection
        /// handler, every add re-walks the list, so loading three ages subscribes the first 3
        /// times, the second 2 and the third once, and SubscribeModifiedHandlers then adds one more
        /// to each.
        /// </summary>
        protected static void Fill<T>(ObservableCollection<T> items, IEnumerable<T> values)
        {
            items.Clear();
            foreach (var value in values)
                items.Add(value);
        }

        /// <summary>
        /// Runs the action on the thread that created the view model (the UI thread), or here when
        /// that thread has no synchronization context.
        /// </summary>
        private void InvokeOnUI(Action action)
        {
            // Send is synchronous, so when InvokeOnUI returns, the action has finished wherever it
            // ran.
            if (_uiContext == null || _uiContext == SynchronizationContext.Current)
                action();
            else
                _uiContext.Send(o => action(), null);
        }
        #endregion
    }
}
