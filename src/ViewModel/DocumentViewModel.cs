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
        private ICompetitionModel _competition;
        private CompetitionType _competitionLevel;
        private IActivityDocumentContent _currentActivity;
        private ObservableCollection<IActivityDocumentContent> _activities;
        private CommandBindingCollection _commandBindings;
        private ObservableCollection<OptionModel<CompetitionType>> _competitionLevelItems;
        private string _defaultFileName;
        private IDocumentFileModel _documentFile;
        private bool _isModified;
        private IActivityService _service;
        private IEnvironmentService _environmentService;
        private ILogService _log;
        private IMessageBoxService _messageBoxService;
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
            _refreshCompetition = new DeferredAction(false, RefreshCompetition);
            CollectOptions();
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
                    Competition.Type = (ulong)value;
                    // The level is written inside its own transaction before the change is
                    // announced. OnModified then flags the document as unsaved.
                    using(var transaction = DB.BeginTransaction())
                    {
                        SaveCompetition(transaction);
                        transaction.Commit();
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
                // new and the current activity, and the handler performs the switch by running
                // the event's action.
                var e = new InvokeWithAnimationEventArgs(value, _currentActivity)
                {
                    Action = () =>
                    {
                        _currentActivity = value;
                        OnPropertyChanged(() => CurrentActivity);
                    }
                };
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
                    // Each activity's edits mark the document modified the same way.
                    if(_activities != null)
                    {
                        _activities.CollectionChanged -= Activities_CollectionChanged;
                        foreach(var activity in _activities)
                            activity.Modified -= Activity_Modified;
                    }
                    _activities = value;
                    if(_activities != null)
                    {
                        _activities.CollectionChanged += Activities_CollectionChanged;
                        foreach(var activity in _activities)
                            activity.Modified += Activity_Modified;
                    }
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
        public SQLiteDB DB => _db ?? (_db = new SQLiteDB("Data Source=" + Path.Combine(DocumentFile.InternalDir, DocumentFile.DataBaseName)));
        /// <summary>
        /// Dateipfad des derzeit angesehen Dokuments
        /// </summary>
        public string DefaultFileName
        {
            get
            {
                if(DocumentFile == null || DocumentFile.IsNew)
                    return _defaultFileName;
                return DocumentFile.FileName;
            }
            set
            {
                // The default name can only be set while no file is attached. Once a file exists,
                // its name wins and setting this throws.
                if(DocumentFile == null || DocumentFile.IsNew)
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
        /// Ob das Dokument gespeichert werden kann
        /// </summary>
        public bool CanSave { get; private set; }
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
                using(var transaction = DB.BeginTransaction())
                {
                    DB.UpdateOrInsertCompetition(Competition);
                    transaction.Commit();
                }
                OnModified();
            }
            catch(Exception ex)
            {
                LogService.Error(ex);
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
            if((e.PropertyName == DocumentFile.FileNamePropertyName)
                || (e.PropertyName == DocumentFile.FilePathPropertyName))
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
            {
                oldCompetition.Modified -= Competition_Modified;
                oldCompetition.PropertyChanged -= Competition_PropertyChanged;
            }
            if(Competition != null)
            {
                Competition.Modified += Competition_Modified;
                Competition.PropertyChanged += Competition_PropertyChanged;
            }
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
            return DocumentFile == null || DocumentFile.IsNew ? null : DocumentFile.FilePath;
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
            UpdateTitle();
        }
        /// <summary>
        /// Lädt die Aktivitäten in das Dokument
        /// </summary>
        /// <param name="args">Die Animationsdaten.</param>
        internal void LoadActivities(InvokeWithAnimationEventArgs args)
        {
            var list = new List<IActivityDocumentContent>();
            using(DB.BeginTransaction())
            {
                // Cancellation is checked between every costly step. An aborted open then stops
                // inside the transaction instead of finishing the load.
                args.Token.ThrowIfCancellationRequested();

                var activityModels = DB.GetActivityModels(Competition.Id);

                foreach(var model in activityModels)
                {
                    args.Token.ThrowIfCancellationRequested();
                    var activity = OpenActivity(model, args);

                    list.Add(activity);

                    args.Token.ThrowIfCancellationRequested();
                    activity.Initialize(args);
                    args.Token.ThrowIfCancellationRequested();
                }
                SaveAllMoldels();
            }
            // Activities are shown in their stored OrderBy order. SaveActivities writes each list
            // index back into OrderBy, so the order survives a reload.
            Activities = new ObservableCollection<IActivityDocumentContent>(list.OrderBy(c => c.Activity.Order));
            if(Activities.Any())
            {
                _currentActivity = Activities.First();
                OnPropertyChanged(() => CurrentActivity);
            }
        }

        private void SaveActivities()
        {
            foreach(var item in Activities)
            {
                item.Activity.Order = Activities.IndexOf(item);
                DB.UpdateOrInsertActivity(item.Activity);
                item.Save();
            }
            // Each activity reads back what the others wrote, so none keeps a stale copy of a
            // shared sportsman; the last one saved read it back after every write.
            foreach(var item in Activities.Take(Activities.Count - 1))
                item.RefreshCommand.Execute(null);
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
            using(var transaction = DB.BeginTransaction())
            {
                DB.UpdateOrInsertCompetition(Competition);

                SaveActivities();

                transaction.Commit();
            }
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
                var messageResult = MessageBoxService.Show("Save Malnahme dokument?", "Stil!", MessageButton.YesNoCancel, MessageIcon.Question, MessageResult.Yes);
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
            // The activities let go of the services first; the database is disposed before the
            // document's temporary files are deleted.
            if(Activities != null)
                foreach(var activity in Activities)
                    activity.OnDestroy();
            DB.Dispose();
            DocumentFile.Release();
        }

        /// <summary>
        /// Aktivität öffnen
        /// </summary>
        /// <param name="model">Aktivitätsmodel</param>
        /// <param name="args">Animationsdaten</param>
        private IActivityDocumentContent OpenActivity(IActivityModel model, InvokeWithAnimationEventArgs args)
        {
            var activity = ActivityService.CreateActivityViewModel(model);
            ((ISupportParentViewModel)activity).ParentViewModel = this;
            return activity;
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

            // The document's own temporary folder holds its database; an existing document is
            // extracted there and brought to the current form.
            DocumentFile.Initialize();
            using(var transaction = DB.BeginTransaction())
            {
                if(!DocumentFile.IsNew)
                    DB.CheckVersion();
                args.Token.ThrowIfCancellationRequested();
                Competition = DB.GetCompetitionModel();
                if(Competition == null)
                {
                    // A new document gets its competition row.
                    Competition = new CompetitionModel();
                    DB.UpdateOrInsertCompetition(Competition);
                }
                _competitionLevel = (CompetitionType)Competition.Type;
                transaction.Commit();
            }
        }

        /// <summary>
        /// Der Pfad, unter dem das Dokument gespeichert werden soll; null, wenn der Dialog abgebrochen wurde.
        /// </summary>
        private string GetSaveFile()
        {
            var dialog = GetService<ISaveFileDialogService>();
            return dialog.ShowDialog() ? dialog.GetFullFileName() : null;
        }

        private void OnPropertyChanged<T>(System.Linq.Expressions.Expression<Func<T>> expression)
        {
            RaisePropertyChanged(expression);
        }

        private void OnPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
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
                DocumentFile.Save();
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
                // The database is written, then zipped to the new path.
                SaveToDataBase();
                DocumentFile.SaveAs(filePath);
                return true;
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
                activity.Save();
            }
        }
        /// <summary>
        /// Aktualisiert den Titel des Dokuments.
        /// </summary>
        private void UpdateTitle()
        {
            // For "Cup.zip" the title becomes "Cup - " followed by the program's title.
            Title = String.Concat(DocumentFile.FileName, " - ", Resources.AppTitle);
            OnPropertyChanged(TitlePropertyName);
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
            foreach(var item in EnumExtensions.GetValues<CompetitionType>())
                CompetitionLevelItems.Add(new OptionModel<CompetitionType> { Title = item.GetDescription(), Value = item });
        }
        /// <summary>
        /// Speichert die Competition
        /// </summary>
        /// <param name="transaction">Die Transaction.</param>
        private void SaveCompetition(SQLiteDBTransaction transaction)
        {
            DB.UpdateOrInsertCompetition(Competition);
        }
    }
}
