using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GaldeDex.Activities.Generic;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Data;
using GaldeDex.DataObjects;
using GaldeDex.DataObjects.Model;
using GaldeDex.Model;
using GaldeDex.MVVM;
using GaldeDex.Properties;
using GaldeDex.Services;
using DevExpress.Mvvm;

namespace GaldeDex.ViewModel
{
    public sealed partial class DocumentViewModel : AvalonDocumentViewModel, ICompetitionDocumentContent
    {
        private SQLiteDB _db;
        private IDeferrable _refreshCompetition;
        public event InvokeWithAnimationEventHandler InvokeWithAnimation;
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="DocumentViewModel"/>-Klasse.
        /// </summary>
        public DocumentViewModel()
        {
            Init();
        }

        /// <summary>
        /// Initialisieren
        /// </summary>
        private void Init()
        {
        }

        /// <summary>
        /// Bestimmt oder erfragt, was nach dem Verschieben von Dokumenteninhalten passieren soll.
        /// </summary>
        /// <value>Das Kommando, das nach dem Verschieben von Dokumenteninhalten ausgeführt werden soll.</value>
        public ICommand ChildrenMovedCommand { get; set; }

        /// <summary>
        /// Competition
        /// </summary>
        public ICompetitionModel Competition
        {
            get
            {
                return _competition;
            }

            set
            {
                if(_competition != value)
                {
                    var oldCompetition = _competition;
                    _competition = value;
                    OnCompetitionChanged(oldCompetition);
                }
            }
        }
        /// <summary>
        /// Competition
        /// </summary>
        public CompetitionType CompetitionLevel
        {
            get
            {
                return _competitionLevel;
            }

            set
            {
                if(_competitionLevel != value)
                {
                    _competitionLevel = value;
                    // The level is written inside its own transaction before the change is
                    // announced. OnModified then flags the document as unsaved.
                    using(var transaction = DB.BeginTransaction())
                    {
                        SaveCompetition(transaction);
                    }
                    OnModified();
                    OnPropertyChanged(() => CompetitionLevel);
                }
            }
        }
        /// <summary>
        /// Aktuelle Aktivität
        /// </summary>
        public IActivityDocumentContent CurrentActivity
        {
            get
            {
                return _currentActivity;
            }

            set
            {
                // The setter does not store the value. It only raises InvokeWithAnimation with the
                // new and the current activity, and the handler performs the switch.
                var e = new InvokeWithAnimationEventArgs(value, _currentActivity);
                InvokeWithAnimation?.Invoke(this, e);
            }
        }
        /// <summary>
        /// Alle möglichen Aktivitäten
        /// </summary>
        public ObservableCollection<IActivityDocumentContent> Activities
        {
            get
            {
                return _activities;
            }

            set
            {
                if(_activities != value)
                {
                    // The handler is removed from the old collection before the swap. Otherwise a
                    // replaced collection would keep marking this document as modified.
                    if(_activities != null)
                        _activities.CollectionChanged -= Activities_CollectionChanged;
                    _activities = value;
                    if(_activities != null)
                        _activities.CollectionChanged += Activities_CollectionChanged;
                    OnPropertyChanged(() => Activities);
                }
            }
        }
        /// <summary>
        /// Die Kommandozugriffe
        /// </summary>
        public CommandBindingCollection CommandBindings
        {
            get
            {
                return _commandBindings;
            }

            set
            {
                if(_commandBindings != value)
                {
                    _commandBindings = value;
                    OnPropertyChanged(() => CommandBindings);
                }
            }
        }
        /// <summary>
        /// Die verschiedenen Optionen für die Wettbewerbsstufen
        /// </summary>
        public ObservableCollection<OptionModel<CompetitionType>> CompetitionLevelItems
        {
            get
            {
                return _competitionLevelItems;
            }

            set
            {
                if(_competitionLevelItems != value)
                {
                    _competitionLevelItems = value;
                    OnPropertyChanged(() => CompetitionLevelItems);
                }
            }
        }
        /// <summary>
        /// Die Datenbank für dieses Dokument
        /// </summary>
        public SQLiteDB DB => _db ?? (_db = new SQLiteDB());
        /// <summary>
        /// Dateipfad des derzeit angesehen Dokuments
        /// </summary>
        public string DefaultFileName
        {
            get
            {
                if(DocumentFile == null || DocumentFile.File == null)
                    return _defaultFileName;
                return DocumentFile.File.Name;
            }
            set
            {
                // The default name can only be set while no file is attached. Once a file exists,
                // its name wins and setting this throws.
                if(DocumentFile == null || DocumentFile.File == null)
                    _defaultFileName = value;
                else
                    throw new InvalidOperationException();
            }
        }
        /// <summary>
        /// Das Model des derzeitigen Dokuments
        /// </summary>
        public IDocumentFileModel DocumentFile
        {
            get
            {
                return _documentFile;
            }

            set
            {
                if(_documentFile != value)
                {
                    var oldDocumentFileModel = _documentFile;
                    _documentFile = value;
                    OnDocumentFileChanged(oldDocumentFileModel);
                }
            }
        }
        /// <summary>
        /// Sagt aus ob das Dokument in irgendeiner Form verändert wurde
        /// </summary>
        public bool IsModified
        {
            get
            {
                return _isModified;
            }

            set
            {
                if(_isModified != value)
                {
                    _isModified = value;
                    OnIsModifiedChanged();
                }
            }
        }
        /// <summary>
        /// Aktivitätsdienst
        /// </summary>
        private IActivityService ActivityService => _service ?? (_service = GetService<IActivityService>());
        /// <summary>
        /// Service für Umgebungseinstellungen
        /// </summary>
        public IEnvironmentService EnvironmentService => _environmentService ?? (_environmentService = GetService<IEnvironmentService>());
        /// <summary>
        /// Imports service for documents
        /// </summary>
        private IImportService ImportService => _importService ?? (_importService = GetService<IImportService>());
        /// <summary>
        /// Service für das Protokollieren
        /// </summary>
        private ILogService LogService => _log ?? (_log = GetService<ILogService>());
        /// <summary>
        /// Service zum Anzeigen von Mitteilungen.
        /// </summary>
        private IMessageBoxService MessageBoxService => _messageBoxService ?? (_messageBoxService = GetService<IMessageBoxService>());
        /// <summary>
        /// Handles the CollectionChanged event of the Activities control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void Activities_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnModified();
        }
        /// <summary>
        /// Als neue Aktivität markieren
        /// </summary>
        /// <param name="sender">Das Event-Ursprungsobjekt.</param>
        /// <param name="e">Die EventArgs.</param>
        private void Activity_Modified(object sender, EventArgs e)
        {
            IsModified = true;
        }
        /// <summary>
        /// Wird aufgerufen nachdem die Dokumenteninhalte verschoben wurden.
        /// </summary>
        /// <param name="arg">Die EventArgs.</param>
        private void ChildrenMoved(EventArgs arg)
        {
        }
        /// <summary>
        /// Als neue Aktivität markieren
        /// </summary>
        /// <param name="sender">Das Event-Ursprungsobjekt.</param>
        /// <param name="e">Die EventArgs.</param>
        private void Competition_Modified(object sender, EventArgs e)
        {
            IsModified = true;
        }
        /// <summary>
        /// Einstellungen ändern
        /// </summary>
        /// <param name="sender">Das Event-Ursprungsobjekt.</param>
        /// <param name="e">Die EventArgs.</param>
        private void Competition_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Every competition property change is persisted straight away and then flags the
                // document as modified.
                using(DB.BeginTransaction())
                {
                    DB.UpdateOrInsertCompetition(Competition);
                }
                OnModified();
            }
            catch(Exception ex)
            {
            }
        }
        /// <summary>
        /// Handles the PropertyChanged event of the DocumentFile control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void DocumentFile_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any change of the File property renames the document, so the title is rebuilt.
            if((e.PropertyName == Binds.PropertyName<IDocumentFileModel>(m => m.File))
                || (e.PropertyName == Binds.PropertyName<IDocumentFileModel>(m => m.File)))
                UpdateTitle();
        }
        /// <summary>
        /// Handles the Saved event of the DocumentFile control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void DocumentFile_Saved(object sender, EventArgs e)
        {
            // A completed save on the file model clears the unsaved flag. Through
            // OnIsModifiedChanged it also clears CanSave.
            IsModified = false;
        }
        /// <summary>
        /// Wird aufgerufen, wenn der Befehl für ein neues Dokument ausgeführt wird.
        /// </summary>
        /// <param name="sender">Das Event-Ursprungsobjekt.</param>
        /// <param name="e">Die EventArgs.</param>
        private void NewSheetExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
        }

        /// <summary>
        /// Wird aufgerufen, wenn der Befehl für ein neues Dokument ausgeführt werden kann.
        /// </summary>
        /// <param name="sender">Das Event-Ursprungsobjekt.</param>
        /// <param name="e">Die EventArgs.</param>
        private void NewSheetCanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Competition-Änderung
        /// </summary>
        /// <param name="oldCompetition">Das alte Competitionmodel.</param>
        private void OnCompetitionChanged(ICompetitionModel oldCompetition)
        {
            // The handler moves from the old competition to the new one, so only the current
            // competition can set IsModified.
            if(oldCompetition != null)
                oldCompetition.Modified -= Competition_Modified;
            if(Competition != null)
                Competition.Modified += Competition_Modified;
            OnPropertyChanged(() => Competition);
        }

        /// <summary>
        /// Wird aufgerufen nachdem sich das Documentfilemodel geändert hat.
        /// </summary>
        /// <param name="oldDocumentFileModel">Das alte Documentfile.</param>
        private void OnDocumentFileChanged(IDocumentFileModel oldDocumentFileModel)
        {
            if(oldDocumentFileModel != null)
            {
                // The handlers are detached from the previous file model. Otherwise its saves
                // would still clear IsModified here.
                oldDocumentFileModel.PropertyChanged -= DocumentFile_PropertyChanged;
                oldDocumentFileModel.Saved -= DocumentFile_Saved;
            }
            if(DocumentFile != null)
            {
                DocumentFile.PropertyChanged += DocumentFile_PropertyChanged;
                DocumentFile.Saved += DocumentFile_Saved;
            }
            OnPropertyChanged(() => DocumentFile);
            // CanSave depends on the file model, so bindings are refreshed whenever it changes.
            OnPropertyChanged(() => CanSave);
        }

        /// <summary>
        /// Ändert die Markierung
        /// </summary>
        private void OnIsModifiedChanged()
        {
            // CanSave always mirrors IsModified. Saving is offered only while there are unsaved
            // changes.
            CanSave = IsModified;
            OnPropertyChanged(() => IsModified);
        }
        /// <summary>
        /// Als verändert markieren
        /// </summary>
        private void OnModified()
        {
            IsModified = true;
        }

        /// <summary>
        /// Die Competition erst wenn der Rückgabewert disposed wurde laden
        /// </summary>
        /// <returns>Der Aufhebepunkt für die Deferrals</returns>
        public IDisposable DeferRefreshCompetition()
        {
            // Competition loading is held back until the returned handle is disposed. Nested
            // deferrals keep it held until the last one is released.
            return  _refreshCompetition.Defer();
        }
        /// <summary>
        /// Liefert den Pfad der dieser Datei zugeordnet ist.
        /// </summary>
        public string GetFilePath()
        {
            return DocumentFile?.File?.FullName;
        }
        /// <summary>
        /// Methode zum Laden der benötigten Daten beim Öffnen eines <see cref="DocumentViewModel"/>.
        /// </summary>
        protected override void InternalInitialize(InvokeWithAnimationEventArgs args)
        {
            // The order matters here. The database must be open before activities load, and the
            // file name must be set before UpdateTitle reads DocumentFile.File.Name.
            OpenOrCreateDataBase(args);
            LoadActivities(args);
            TrySetDefaultFileName();
            UpdateTitle();
        }
        /// <summary>
        /// Lädt die Aktivitäten in das Dokument
        /// </summary>
        /// <param name="args">Die Animationsdaten.</param>
        private void LoadActivities(InvokeWithAnimationEventArgs args)
        {
            // The activity to show first is read before loading. It is matched against the loaded
            // activities at the end.
            var competition_id = DocumentFile.FindInfo(InfoModel.GetStorageKey(InfoType.CurrentCompetition)).Value.Id64;

            var list = new List<IActivityDocumentContent>();
            using(DB.BeginTransaction())
            {
                // Cancellation is checked between every costly step. An aborted open then stops
                // inside the transaction instead of finishing the load.
                args.Token.ThrowIfCancellationRequested();

                var infos = DB.GetAllInfoModels(InfoType.LoadedActivity);
                foreach(var info in infos)
                {
                    var fileId = info.Id64;

                    var fileWorking = DB.FindFile(fileId);
                    // The async lookup is awaited synchronously here, so the load stays on one
                    // flow inside the open transaction.
                    var lastVersion = DB.GetFileAppVersionAsync(fileId).Result;
                    var versionDiff = InfoVersion.Current.CompareTo(lastVersion);
                    // These are the difference kinds that count as incompatible. A file written by
                    // a build whose Major or Build part differs is treated as possibly breaking.
                    const int VersionTypeDiff = (int)(InfoVersion.DiffType.Major | InfoVersion.DiffType.Build);
                    // The comparison result is a set of flags. Any overlap with the mask marks the
                    // file. A revision-only difference leaves it as it is.
                    if((versionDiff & VersionTypeDiff) != 0)
                    {
                        // new build, possible breaking changes
                        fileWorking.KeepInTempFolder = true;
                        MessageBoxService.Show("breaking");
                    }
                    string filePath;
                    // Incompatible files, or files without stored data, are only written to the
                    // temp folder. For fileId 42 the path is the system temp folder plus
                    // "SR_Wettkampf_42.sr4wm". Path.GetTempPath already ends with a separator.
                    if(fileWorking.KeepInTempFolder || fileWorking.Data == null)
                    {
                        filePath = Path.GetTempPath() + "SR_Wettkampf_" + fileId + ".sr4wm";
                        File.WriteAllBytes(filePath, fileWorking.Data);
                    }
                    else
                    {
                        // The normal target path comes from the file record, which is passed by
                        // ref. Its folder is created if missing, and any older copy is deleted
                        // before the data is written.
                        filePath = GaldeDex.Tools.Empty.FilePath(ref fileWorking);
                        var di = new DirectoryInfo(Path.GetDirectoryName(filePath));
                        if(!di.Exists)
                            di.Create();
                        var fi = new FileInfo(filePath);
                        if(fi.Exists)
                            fi.Delete();
                        File.WriteAllBytes(filePath, fileWorking.Data);
                    }

                    var activityModels = DB.GetActivityModels(info.Competition_Id);

                    foreach(var model in activityModels)
                    {
                        args.Token.ThrowIfCancellationRequested();
                        var activity = OpenActivity(model, args);

                        args.Token.ThrowIfCancellationRequested();

                        var competitionModel = activity as ICompetitionDocumentContent;
                        // The last loaded activity that carries a competition becomes this
                        // document's competition. This also rewires the Modified subscription.
                        if(competitionModel != null)
                            Competition = competitionModel.Competition;

                        list.Add(activity);

                        args.Token.ThrowIfCancellationRequested();
                        // Only activity types ordered before NoCompetitionActivity in the enum get
                        // an "opened" timestamp.
                        if(model.Type < ActivityType.NoCompetitionActivity)
                            DB.AddNewTimestamp(activity.ActivityModel.Id64, DataObjects.TimeStamp.Type.CompetitionOpened);

                        args.Token.ThrowIfCancellationRequested();
                        activity.InvokeInitialize(args);
                        args.Token.ThrowIfCancellationRequested();
                    }

                    info.File_Id = fileId;

                    // Only the copy at the normal path is removed after loading. Temp-folder
                    // copies of incompatible files stay on disk.
                    if(!fileWorking.KeepInTempFolder && fileWorking.Data != null)
                        File.Delete(filePath);
                }
                SaveAllMoldels();
            }
            // Activities are shown in their stored OrderBy order. SaveActivities writes each list
            // index back into OrderBy, so the order survives a reload.
            Activities = new ObservableCollection<IActivityDocumentContent>(list.OrderBy(c => c.ActivityModel.OrderBy));
            if(Activities.Any())
                CurrentActivity = Activities.FirstOrDefault(c => c.ActivityModel.Id64 == competition_id);
        }

        private void SaveActivities()
        {
            foreach(var item in Activities)
            {
                item.ActivityModel.OrderBy = Activities.IndexOf(item);
                DB.UpdateOrInsertActivity(item.ActivityModel);
                item.SaveToBase();
            }
        }

        /// <summary>
        /// Sammelt die verschiedenen Wettkamp Infos.
        /// </summary>
        private void RefreshCompetition()
        {
        }
        /// <summary>
        /// Lädt die Activities in die Datenbank
        /// </summary>
        public void SaveToDataBase()
        {
            // Everything below runs in one transaction, which is committed at the end. IsModified
            // is cleared only after the commit, so an exception leaves the document marked
            // unsaved.
            DB.BeginTransaction();
            DB.UpdateOrInsertInfo(ImportService.GetInfoModel(DBKey.SoftwareVersion, InfoType.Version));
            var info = ImportService.GetInfoModel(DBKey.CompetiotnLevel, InfoType.Option);
            info.Value = Competition.CompetitionType;
            DB.UpdateOrInsertInfo(info);
            DB.AddNewTimestamp(Key, DataObjects.TimeStamp.Type.FileSaved);

            DB.UpdateOrInsertCompetition(Competition);

            foreach(var content in Activities)
            {
                DB.UpdateOrInsertActivity(content.ActivityModel);
                content.SaveToBase();
            }

            // A LoadedActivity record remembers the current activity. LoadActivities reads records
            // of this type on the next open.
            info = new InfoModel();
            info.Set(InfoType.LoadedActivity, CurrentActivity.Id);
            info.Competition_Id = Competition.Id;
            DB.UpdateOrInsertInfo(info);

            DB.CommitChanges();
            IsModified = false;
        }
        /// <summary>
        /// Ausführen bevor das Fenster geschlossen wird.
        /// </summary>
        /// <param name="e">Die Eventargs.</param>
        public override void OnClose(System.ComponentModel.CancelEventArgs e)
        {
            if(IsModified)
            {
                var messageResult = MessageBoxService.Show("Save Malnahme dokument?", "Stil!", MessageButton.YesNoCancel, MessageIcon.Question);
                switch(messageResult)
                {
                    case MessageResult.Yes:
                        // "Yes" first tries a plain save, then Save As. If both return false,
                        // closing is cancelled so the changes are not lost. "No" closes without
                        // saving.
                        if(!Save())
                            if(!SaveAs())
                                e.Cancel = true;
                        break;
                    case MessageResult.Cancel:
                        e.Cancel = true;
                        break;
                }
            }
        }
        /// <summary>
        /// Ausführen bevor das Fenster geschlossen wird.
        /// </summary>
        public override void OnDestroy()
        {
            // The database is disposed before the help files are deleted.
            DB.Dispose();

            if(DocumentFile.File != null)
                foreach(var file in DocumentFile.GetHelpFiles())
                {
                    if(file != null)
                        file.Delete();
                }
        }

        /// <summary>
        /// Aktivität öffnen
        /// </summary>
        /// <param name="model">Aktivitätsmodel</param>
        /// <param name="args">Animationsdaten</param>
        private IActivityDocumentContent OpenActivity(IActivityModel model, InvokeWithAnimationEventArgs args)
        {
            IActivityDocumentContent activity = null;

            if(model.Type == ActivityType.ImFoLAActivity)
            {
                activity = new ImFoLADocumentViewModel();
            }
            else if(model.Type == ActivityType.MajorActivity)
            {
                activity = new MajorDocumentViewModel();
            }
            else if(model.Type == ActivityType.MinorActivity)
            {
                activity = new MinorDocumentViewModel();
            }
            else if(model.Type == ActivityType.NoCompetitionActivity)
            {
                activity = new NoCompetitionDocumentViewModel();
            }
            else if(model.Type == ActivityType.PhotoFinishActivity)
            {
                activity = new PhotoFinishDocumentViewModel();
            }
            else if(model.Type == ActivityType.PoomsaeActivity)
            {
                activity = new PoomsaeDocumentViewModel();
            }
            else if(model.Type == ActivityType.SelfDefenceActivity)
            {
                activity = new SelfDefenceDocumentViewModel();
            }
            else if(model.Type == ActivityType.TimesChallengeActivity)
            {
                activity = new TimesChallengeDocumentViewModel();
            }
            else if(model.Type == ActivityType.TimesChallengeTeamActivity)
            {
                activity = new TimesChallengeTeamDocumentViewModel();
            }
            else
            {
                throw new ArgumentOutOfRangeException(nameof(model));
            }
            return activity;
        }
        /// <summary>
        /// Die Transaction hinzufügen
        /// </summary>
        /// <param name="activity_id">Aktivitätsschlüssel</param>
        /// <param name="args">EventArgs</param>
        private void OpenActivity(long activity_id, InvokeWithAnimationEventArgs args)
        {
            Tuple<GaldeDex.Data.Model.ActivityString, int> ss_orderby;
            string dictFilePath = null;
            // If loading is cancelled, the dictionary file is deleted as soon as its path is
            // known. The callback reads the variable when it runs, not when it is registered.
            args.Token.Register(() =>
            {
                if(!String.IsNullOrWhiteSpace(dictFilePath))
                    if(File.Exists(dictFilePath))
                        File.Delete(dictFilePath);
            });

            using(var db = new SQLiteDB())
            {
                using(db.BeginTransaction())
                {
                    ss_orderby = db.GetActivityString(activity_id);
                    dictFilePath = ss_orderby.Item1.DictFilePath;

                    // On cancellation the method returns quietly instead of validating. The
                    // registered callback handles the cleanup.
                    if(args.Token.IsCancellationRequested)
                        return;
                    if((ss_orderby.Item1.Str == null) || String.IsNullOrWhiteSpace(ss_orderby.Item1.Type))
                        throw new ArgumentException();
                }
            }
            // A dictionary file path is required and must exist once the record has been read.
            if(String.IsNullOrWhiteSpace(dictFilePath) || !File.Exists(dictFilePath))
                throw new FileNotFoundException();
        }
        /// <summary>
        /// Die Datenbank öffnen bzw erzeugen und In den Instanzpeicher laden
        /// </summary>
        /// <param name="args">Die Animationsdaten.</param>
        /// <exception cref="ArgumentException"><paramref name="args"/> ist <see langword="null"/>.</exception>
        private void OpenOrCreateDataBase(InvokeWithAnimationEventArgs args)
        {
            // The animation arguments carry the cancellation token used throughout loading, so
            // they are required.
            if(args == null)
                throw new ArgumentException();

            // This branch is taken only when the document already exists on disk. Otherwise a
            // fresh database is initialised.
            if(DocumentFile.File != null && File.Exists(DocumentFile.File.FullName))
            {
                using(DB.BeginTransaction())
                {
                    // The log is written next to the document, in the same folder. It is only
                    // active when the environment requests local saving.
                    LogService.LogFile = Path.GetDirectoryName(DocumentFile.File.FullName) + @"\wettkampfschein.log";
                    LogService.Activated = EnvironmentService.Instance.LocalSave;

                    LogService.WriteNewLine("DB geöffnet Pfad=" + DocumentFile.File.FullName);
                    var getver = DB.GetKeyInfo(DBKey.SoftwareVersion);
                    // Both versions start from the value stored under the software-version key.
                    // From here on, createVersion is the version the file was made with and
                    // currentVersion is the version used for the checks below.
                    Version currentVersion, createVersion = currentVersion = new Version(getver.Value);
                    // A version record with Competition_Id 0 is one written without a competition.
                    // A new document writes exactly that (see the else branch below), so this flag
                    // tells such files apart from files whose version record belongs to a
                    // competition.
                    bool createVersionInDB = (getver.Competition_Id == 0);
                    LogService.WriteNewLine("Angelegt mit Programmversion=" + createVersion.ToString(3));
                    // Files older than 0.6.0 get an explanatory legend of the stored keys in their
                    // log, so the log can be read without the program.
                    if(currentVersion < new Version(0, 6, 0))
                    {
                        LogService.WriteNewLine(@"Protokollierung aktiviert.
1.0.0 info:
datafiles -> Dateien mit Wertungsdaten. Markiert.
textfiles -> Dateien mit text/plan. Ebenfalls Markiert.
schoolclassfiles -> Dateien mit Klassendaten;
schoolname -> Schulname
group -> Gruppenname
refereespeechfile -> Datei mit Schiedsrichteransprachetexten
finalref -> Bestätigter Schiedsrichter
head -> 3. Schiedsrichter
pref -> 5. Schiedsrichter
showhistoryfile -> Anzeigenhistory
shoeslot -> Zeit Zuschauer ziehen Schuhe aus
protocol -> Wettkampfphase
workingfiletemp -> Daten&Pläne. Nicht gespeichert.
workingfile -> Daten&Pläne. Gespeichert.
datafile -> Wertungsliste. Nicht gespeichert.
mygroup -> aktuelle Gruppennamen.
timestamp -> Auswertung.
currentsched -> Plan.
comptype -> Gruppentyp.
opentype -> nicht beendete Wettkämpfe.
reopentype -> Protokollierung für Schiedsrichterwertungsprotokollierung.");
                    }
                    LogService.WriteNewLine("Version=" + currentVersion.ToString(3));
                    if(createVersion > currentVersion)
                        LogService.WriteNewLine("Protokoll legacy");
                    args.Token.ThrowIfCancellationRequested();
                    // Only files older than 0.6.0 get a version backfilled. It is written only
                    // when no competition-free version record exists and a competition is already
                    // loaded.
                    if(currentVersion < new Version(0, 6, 0))
                    {
                        if(!createVersionInDB & (Competition != null))
                        {
                            try
                            {
                                createVersion = GetCreateVersion(DocumentFile.File.FullName);
                            }
                            catch(Exception exc)
                            {
                                args.Token.ThrowIfCancellationRequested();
                                MessageBoxService.ShowWarning("Die Datei hat keine Versionsnummer der Programmversion!\r\nSchlage Notlösung vor.", Resources.Warning);
                                // This fallback is used when the creating version cannot be read
                                // from the file. World-championship levels are recorded as 2.1 and
                                // all others as 2.0, so later loads find a version record for this
                                // competition.
                                createVersion = Competition.CompetitionLevel.EqualWorldChampionship()
                                                ? new Version(2, 1)
                                                : new Version(2, 0);
                            }
                            args.Token.ThrowIfCancellationRequested();
                            // The version and the level are stored against this competition's id.
                            // The next open then reads them here instead of asking again.
                            DB.UpdateOrInsertInfo(new InfoModel { Competition_Id = Competition.Id, Key = (long)DBKey.SoftwareVersion, Value = createVersion.ToString() });
                            DB.UpdateOrInsertInfo(new InfoModel { Competition_Id = Competition.Id, Key = (long)DBKey.CompetiotnLevel, Value = Competition.CompetitionLevel.ToString() });
                        }
                    }
                    DB.CommitChanges();
                }
            }
            else
            {
                using(DB.BeginTransaction())
                {
                    // A new document is stamped with the running assembly's version and no
                    // competition id. A later open of this file therefore sees Competition_Id 0.
                    DB.UpdateOrInsertInfo(new InfoModel { Key = (long)DBKey.SoftwareVersion, Value = typeof(DocumentViewModel).Assembly.GetName().Version.ToString() });
                    DB.CommitChanges();
                }
            }
        }

        /// <summary>
        /// Löst das InvokeWithAnimation-Ereignis aus
        /// </summary>
        /// <param name="e">EventArgs</param>
        public void RaiseInvokeWithAnimation(InvokeWithAnimationEventArgs e)
        {
            InvokeWithAnimation?.Invoke(this, e);
        }
        /// <summary>
        /// Speichert das Dokument unter dem bestimmten Pfad.
        /// </summary>
        /// <returns><see langword="true"/>, wenn die Datei gespeichert wurde, sonst <see langword="false"/>.</returns>
        public bool Save()
        {
            var filePath = GetFilePath();
            // A document without a path goes through Save As. Otherwise the data is written
            // straight to the database.
            if(String.IsNullOrWhiteSpace(filePath))
            {
                return SaveAs();
            }
            else
            {
                SaveToDataBase();
                return true;
            }
        }

        /// <summary>
        /// Speichert das Dokument unter einem angegebenen Pfad.
        /// </summary>
        /// <returns><see langword="true"/>, wenn die Datei gespeichert wurde, sonst <see langword="false"/>.</returns>
        public bool SaveAs()
        {
            string filePath = GetSaveFile();
            if(filePath != null)
            {
                var dir = Path.GetDirectoryName(filePath);
                if(!Directory.Exists(dir))
                    Directory.CreateDirectory(dir);
                // The file is attached before calling Save. Save then finds a path and writes
                // directly instead of opening the dialog again.
                DocumentFile.File = new FileInfo(filePath);
                var result = Save();
                return result;
            }
            // A cancelled dialog returns false, which makes OnClose cancel the close.
            return false;
        }
        /// <summary>
        /// Speichert die notwendigen Models auf die Festplatte
        /// </summary>
        private void SaveAllMoldels()
        {
            // Before any activities are loaded there is nothing to save.
            if(Activities == null)
                return;
            foreach(var activity in Activities)
            {
                activity.SaveToBase();
            }
        }
        /// <summary>
        /// Trägt, wenn er noch nicht gefüllt ist den Dateinamen ein
        /// </summary>
        private void TrySetDefaultFileName()
        {
            // A new document gets a suggested file in the save directory, based on
            // DefaultFileName, so the title and later saves always have a name.
            if(DocumentFile.File == null)
                DocumentFile.File = new FileInfo(SuggestFile(GetSaveDir(), DefaultFileName));
        }
        /// <summary>
        /// Aktualisiert den Titel des Dokuments.
        /// </summary>
        private void UpdateTitle()
        {
            // For "Cup.sr4wm" the title becomes "Cup - " followed by the application name.
            Title = String.Concat(Path.GetFileNameWithoutExtension(DocumentFile.File.Name), " - ", Resources.App);
        }
        /// <summary>
        /// Ändert den Wettkampflevel.
        /// </summary>
        /// <param name="value">Der Neue Wettkampflevel</param>
        private void ChangeCompetitionLevel(CompetitionType value)
        {
            CompetitionLevel = value;
        }
        /// <summary>
        /// Sammelt die Optionen, die im view benötigt werden
        /// </summary>
        private void CollectOptions()
        {
            if(CompetitionLevelItems == null)
                CompetitionLevelItems = new ObservableCollection<OptionModel<CompetitionType>>();
            else
                CompetitionLevelItems.Clear();
            foreach(var item in CompetitionTypeExtensions.GetItems())
                CompetitionLevelItems.Add(item);
        }
        /// <summary>
        /// Speichert die Competition
        /// </summary>
        /// <param name="transaction">Die Transaction.</param>
        private void SaveCompetition(SQLiteDBTransaction transaction)
        {
            // The async write is waited on, so the competition is stored before the caller
            // continues.
            transaction.UpdateOrInsertCompetitionAsync(Competition).Wait();
        }
    }
}
