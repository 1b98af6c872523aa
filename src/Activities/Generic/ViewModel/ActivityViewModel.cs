using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GaldeDex.Activities.Generic.Model;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Data;
using GaldeDex.DataObjects.Json.Put;
using GaldeDex.DataObjects.Model;
using GaldeDex.Helpers;
using GaldeDex.Model;
using GaldeDex.Properties;
using GaldeDex.Services;
using GaldeDex.ViewModel;
using GaldeDex.MVVM;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.POCO;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace GaldeDex.Activities.Generic.ViewModel
{
	public abstract class ActivityViewModel : AvalonDocumentViewModel, IActivityDocumentContent, IEditableObject
	{
		#region Fields

		private string _title;

		#endregion

		#region Events

		public event EventHandler Modified;

		#endregion

		#region Properties

		public ICommand ExportDataSiteCommand { get; set; }
		public ICommand ExportFilesSiteCommand { get; set; }
		public ICommand HeaderEnterCommand { get; set; }
		public ICommand HeaderEscapeCommand { get; set; }
		public ICommand HeaderMouseDownCommand { get; set; }
		public ICommand ImportFileCommand { get; set; }
		public ICommand ImportSiteCommand { get; set; }
		public ICommand RefreshCommand { get; set; }
		public ICommand SearchCommand { get; set; }

		public IActivityModel Activity
		{
			get
			{
				return GetProperty(() => Activity);
			}

			set
			{
				// Title is copied only when the value actually changed and is not null;
				// OnActivityChanged has already re-subscribed events and run a refresh by then.
				if (SetProperty(() => Activity, value, OnActivityChanged))
				{
					if (Activity != null)
					{
						Title = Activity.Name;
					}
				}
			}
		}

		public ObservableCollection<IMenuItem> Directories
		{
			get
			{
				return GetProperty(() => Directories);
			}

			set => SetProperty(() => Directories, value);
		}


		public ICompetitionDocumentContent Document
		{
			get
			{
				return this.GetParentViewModel<ICompetitionDocumentContent>();
			}
		}

		/// <summary>
		/// Whether the directories are being edited; the directory menu items follow it.
		/// </summary>
		public bool IsEditing
		{
			get => GetProperty(() => IsEditing);
			set => SetProperty(() => IsEditing, value);
		}

		/// <summary>
		/// The reports menu, made when the view first asks for it (the reports need Windows Forms).
		/// </summary>
		public ObservableCollection<IMenuItem> Reports
		{
			get
			{
				if (GetProperty(() => Reports) == null)
					InitializeReports();
				return GetProperty(() => Reports);
			}
			set => SetProperty(() => Reports, value);
		}

		public bool ShowHeader
		{
			get => false;

			set
			{
			}
		}

		public string SportDisciplineTitle
		{
			// An empty or null title falls back to the default discipline title, so clearing the
			// header restores the default text.
			get => string.IsNullOrEmpty(_title) ? DefualtSportDisciplineTitle : _title;
			set => SetProperty(ref _title, value, () => SportDisciplineTitle);
		}

		/// <summary>
		/// The header's text while no other title is entered.
		/// </summary>
		protected string DefualtSportDisciplineTitle => Resources.SportDiscipline;

		public ObservableCollection<IMenuItem> Tools
		{
			get => GetProperty(() => Tools);
			set => SetProperty(() => Tools, value);
		}

		#endregion

		#region Protected properties

		protected IEnvironmentService EnvironmentService { get; private set; }
		protected IOpenFileDialogService ImportFileDialogService => GetService<IOpenFileDialogService>("ImportFileDialogService");
		public ILogService LogService { get; private set; }

		public IMessageBoxService MessageBoxService => GetService<IMessageBoxService>("MessageBoxService");

		public ISessionService SessionService { get; private set; }
		protected IUpdateService UpdateService { get; private set; }
		protected IWebService WebService { get; private set; }

		#endregion 

		#region Abstract methods

		protected abstract bool CanRefresh();

		protected abstract bool CanSearch();

		protected abstract void CollectData(CompetitionObject comp);

		protected abstract ActivityObject CreateActivityObject();

		protected abstract DictionaryObject CreateDictionaryObject();

		protected abstract string GetGroupingBy();

		protected abstract void Refresh();

		protected abstract void RefreshAll();

		public abstract void Save();

		protected abstract void Search();

		protected abstract void ShowTeams();

		#endregion

		#region Ctor

		public ActivityViewModel()
		{
			Init();
		}

		private void Init()
		{
			ExportDataSiteCommand = new DelegateCommand(ExportDataSite, CanExportDataSite);
			ExportFilesSiteCommand = new DelegateCommand(ExportFilesSite, CanExportFilesSite);
			HeaderEnterCommand = new DelegateCommand<string>(HeaderEnter, CanHeaderEnter);
			HeaderEscapeCommand = new DelegateCommand(HeaderEscape);
			HeaderMouseDownCommand = new DelegateCommand<object>(e => HeaderMouseDown((MouseButtonEventArgs)e));
			ImportFileCommand = new DelegateCommand(ImportFile, CanImportFile);
			ImportSiteCommand = new DelegateCommand(ImportSite, CanImportSite);
			RefreshCommand = new DelegateCommand(Refresh, CanRefresh);
			SearchCommand = new DelegateCommand(Search, CanSearch);

			PropertyChanged += ActivityViewModel_PropertyChanged;
		}

        #endregion

        #region Private methods

		private void Activity_Modified(object sender, EventArgs e)
		{
			RaiseModified();
		}

        private void Activity_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Toggling IsEditing pushes the new state into every directory menu item; Directories must
        /// be set before this property changes.
        /// </summary>
        private void ActivityViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsEditing")
            {
                foreach (var menuItem in Directories)
                {
                    menuItem.IsChecked = IsEditing;
                }
            }
        }

		private void HeaderEnter(string text)
		{
			SportDisciplineTitle = text;
		}

		private void HeaderEscape()
		{
			SportDisciplineTitle = DefualtSportDisciplineTitle;
		}

		/// <summary>
		/// Ctrl-click on the header opens the grouping query text in an editor; other clicks and
		/// modifier combinations do nothing.
		/// </summary>
		private void HeaderMouseDown(MouseButtonEventArgs arg)
		{
			if (Keyboard.Modifiers == ModifierKeys.Control)
			{
				string query = GetGroupingBy();
				string path = Path.Combine(EnvironmentService.CreateTempDir(), "grouping.txt");
				File.WriteAllText(path, query);
				Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
			}
		}

		/// <summary>
		/// Handlers are detached from the old activity before attaching to the new one, so a
		/// replaced activity no longer raises Modified on this document.
		/// </summary>
		private void OnActivityChanged(IActivityModel oldActivity)
		{
			if (oldActivity != null)
			{
				oldActivity.PropertyChanged -= Activity_PropertyChanged;
				oldActivity.Modified -= Activity_Modified;
			}
			if (Activity != null)
			{
				Activity.PropertyChanged += Activity_PropertyChanged;
				Activity.Modified += Activity_Modified;

				Title = Activity.Name;
				// Each newly assigned activity triggers a refresh through the command, which calls
				// Refresh directly and does not consult CanRefresh.
				RefreshCommand.Execute(null);
			}
		}

		public sealed override void OnClose(CancelEventArgs e)
		{
			// Closing is cancelled unless the user answers Yes.
			e.Cancel = !Confirm(Resources.Close);
		}

		public override void OnDestroy()
		{
			EnvironmentService = null;
			SessionService = null;
			LogService = null;
			UpdateService = null;
			WebService = null;

			base.OnDestroy();
		}

		/// <summary>
		/// Services are resolved only after base initialization; until then they are null, and
		/// OnDestroy clears them again.
		/// </summary>
		protected override void OnInitialized()
		{
			base.OnInitialized();

			EnvironmentService = GetService<IEnvironmentService>(GaldeDex.Services.EnvironmentService.ServiceName);
			SessionService = GetService<ISessionService>(GaldeDex.Services.SessionService.ServiceName);
			LogService = GetService<ILogService>(GaldeDex.Services.LogService.ServiceName);
			UpdateService = GetService<IUpdateService>(GaldeDex.Services.UpdateService.ServiceName);
			WebService = GetService<IWebService>(GaldeDex.Services.WebService.ServiceName);
		}

		protected virtual bool CanExportDataSite()
		{
			return Activity != null;
		}

		protected virtual bool CanExportFilesSite()
		{
			return false;
		}

		/// <summary>
		/// The header accepts Enter only for non-empty text; Escape instead restores the default
		/// title.
		/// </summary>
		private bool CanHeaderEnter(string text)
		{
			return !string.IsNullOrEmpty(text);
		}

		protected virtual bool CanImportFile()
		{
			return Activity != null;
		}

		protected virtual bool CanImportSite()
		{
			return Activity != null;
		}

		private bool Confirm(string message)
		{
			// With no message box service available the action counts as confirmed, so closing or
			// importing proceeds without asking.
			return (MessageBoxService == null) || (MessageBoxService.ShowMessage(message, Resources.Confirm, MessageButton.YesNo, MessageIcon.Question) == MessageResult.Yes);
		}

		private void ExportDataSite()
		{
			var competition = new CompetitionObject { Activities = CreateActivityObject(), Dictionaries = CreateDictionaryObject() };
				var environmentService = GetService<IEnvironmentService>(GaldeDex.Services.EnvironmentService.ServiceName);
				// The extension depends on the activity: single activities write "rqw", team activities
				// write "rqt".
				string ext = null;
				if (!Activity.IsTeam)
				{
					ext = "rqw";
				}
				if (Activity.IsTeam)
				{
					ext = "rqt";
				}
				// The file is named after the activity's external id inside the requests folder, so a second
				// export of the same activity overwrites the earlier file.
				string filename = System.IO.Path.Combine(environmentService.RequestsDir, string.Concat(Activity.ExtId ?? Activity.Id, ".", ext));
				ExecuteAsync(
					() =>
					{
						CollectData(competition);
						Directory.CreateDirectory(environmentService.RequestsDir);
						File.WriteAllText(filename, JsonConvert.SerializeObject(competition));
					},
					() =>
					{
						Info($"{Resources.ExportDataSite} {Resources.File}:");
						Info(filename);
					},
					it =>
					{
						LogService.LogError(this.GetType(), it.Exception);
						MessageBoxService.ShowMessage($"{this.GetType().Name}.Export error: {it.Exception.Message}");
					});
		}

		private void ExportFilesSite()
		{
			OnExportFiles();
		}

		private void Info(string message)
		{
			LogService.Info(message);
		}

		/// <summary>
		/// Imports an entry file. A Yes to the template question asks for a mat distribution
		/// template that goes with the import; a No imports without a template. Either path runs
		/// only after the deletion prompt is confirmed.
		/// </summary>
		private void ImportFile()
		{
			try
			{
				ImportFileDialogService.Filter = "Файлы данных (*.rqe)|*.rqe";
				if (!string.IsNullOrEmpty(EnvironmentService.DocDir))
				{
					ImportFileDialogService.InitialDirectory = EnvironmentService.DocDir;
				}
				ImportFileDialogService.Title = Resources.ImportRequestExcel;
				if (ImportFileDialogService.ShowDialog())
				{
					if (MessageBoxService != null)
					{
						if (MessageBoxService.ShowMessage("Выбрать шаблон распределения участников по ковру?",
							"Вопрос", MessageButton.YesNo, MessageIcon.Question) == MessageResult.Yes)
						{
							// In its own method, so the dialog type is loaded only when a template is asked for.
							ImportWithTemplate();
							void ImportWithTemplate()
							{
							OpenFileDialog openTemplateFileDialog = new OpenFileDialog()
							{
								CheckFileExists = true,
								CheckPathExists = true,
								DefaultExt = "rqt",
								Filter = "Файлы данных (*.rqt)|*.rqt",
								InitialDirectory = EnvironmentService.TemplatesDir,
								Title = Resources.ImportRequestExcel
							};
							bool? dialogResult = openTemplateFileDialog.ShowDialog();
							if (dialogResult == true)
							{
								if (MessageBoxService.ShowMessage(Resources.ConfirmDeletion, Resources.Confirm, MessageButton.YesNo, MessageIcon.Question) == MessageResult.Yes)
								{
									var filePath = ImportFileDialogService.GetFullFileName();
									var requestTemplateFilePath = openTemplateFileDialog.FileName;
												SQLiteDB db = null;
												var context = new ImportContext();
												string unid = null;
												Action<Dictionary<string, object>> action = null;
												ExecuteAsync(
													() =>
													{
														var importService = GetService<IImportService>(ImportService.ServiceName);
														unid = Convert.ToString(Activity.ExtId ?? Activity.Id);
														db = Document.DB;
														// The import writes the file in its own transaction.
														PutActivity(Activity, importService, filePath, requestTemplateFilePath, context);
															Activity.ResetModified();
													},
													() =>
													{
														FileInfo file = new FileInfo(filePath);
														action = transaction =>
														{
															transaction["file"] = file.Name;
															transaction["activity_unid"] = unid;
														};
														Info($"{Resources.Import} {file.Name} {Resources.Done}!");
														InsertRow(db, "ImportHistory", action);
														Refresh();
													},
													it2 =>
													{
														LogService.LogError(GetType(), it2.Exception);
														MessageBoxService.ShowMessage($"{GetType().Name}.Import error: {it2.Exception.Message}");
													});
								}
							}
							}
						}
						else
						{
							if (MessageBoxService.ShowMessage(Resources.ConfirmDeletion, Resources.Confirm, MessageButton.YesNo, MessageIcon.Question) == MessageResult.Yes)
							{
								SQLiteDB db = null;
								var context = new ImportContext();
								var filePath = ImportFileDialogService.GetFullFileName();
								string unid = null;
								Action<Dictionary<string, object>> action = null;
								ExecuteAsync(
									() =>
									{
										var importService = GetService<IImportService>("ImportService");
											unid = Convert.ToString(Activity.ExtId ?? Activity.Id);
											db = Document.DB;
											// The import writes the file in its own transaction.
											PutActivity(Activity, importService, filePath, null, context);
									},
									() =>
									{
										FileInfo file = new FileInfo(filePath);
										action = transaction =>
										{
											transaction["file"] = file.Name;
											transaction["activity_unid"] = unid;
										};
										Info($"{Resources.Import} {file.Name} {Resources.Done}!");
										InsertRow(db, "ImportHistory", action);

											Activity.ResetModified();

                                        Refresh();
									},
									it =>
									{
										LogService.LogError(GetType(), it.Exception);
										MessageBoxService.ShowMessage($"{GetType().Name}.Import error: {it.Exception.Message}");
									});
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				LogService.LogError(GetType(), ex);
				MessageBoxService.ShowMessage($"{GetType().Name}.Import error: {ex.Message}");
			}
		}

		/// <summary>
		/// Imports the requests a competition of the web service has there, then every "rqe" file
		/// found in the requests folder into the activity; a missing folder leaves the list empty
		/// and no file is imported.
		/// </summary>
		private void ImportSite()
		{
			List<string> files = new List<string>();
			if (Directory.Exists(EnvironmentService.RequestsDir))
			{
				files.AddRange(Directory.GetFiles(EnvironmentService.RequestsDir, "*.rqe"));
			}

			SQLiteDB db = null;
			var context = new ImportContext();
			string unid = null;

			Action<Dictionary<string, object>> action = null;
			ExecuteAsync(
				() =>
				{
					var importService = GetService<IImportService>("ImportService");
					var activity = Activity;
					// A competition made from the web service's list brings the requests it has there.
					if (Document.Competition.ExtId != null)
						WebService.GetData(Document.Competition.ExtId.Value, comp => importService.ImportSite(Document.DB, activity, comp, new List<long?> { activity.Id }, context));
						foreach (var filePath in files)
						{
							unid = Convert.ToString(activity.ExtId ?? activity.Id);
							db = Document.DB;
							// The import writes each file in its own transaction.
							PutActivity(activity, importService, filePath, null, context);

							// The history row is written after each file, so every file gets its own
							// history entry.

                            FileInfo file = new FileInfo(filePath);
							action = transaction =>
							{
								transaction["file"] = file.Name;
								transaction["activity_unid"] = unid;
							};
							Info($"{Resources.Import} {file.Name} {Resources.Done}!");
							InsertRow(db, "ImportHistory", action);
						}
						// A full refresh runs once, from inside the work rather than from the empty
						// success callback.
						Refresh();
				},
				() =>
				{
				},
				it =>
				{
					LogService.LogError(GetType(), it.Exception);
					MessageBoxService.ShowMessage($"{GetType().Name}.Import error: {it.Exception.Message}");
				});
		}

		/// <summary>
		/// Runs the work, then the completion; when the work throws, the failure gets the failed
		/// task instead. Both run here, on the calling thread, once the work is done.
		/// </summary>
		private void ExecuteAsync(Action work, Action completed, Action<Task> failed)
		{
			try
			{
				work();
			}
			catch (Exception ex)
			{
				failed(Task.FromException(ex));
				return;
			}
			completed();
		}

		/// <summary>
		/// Imports the request file (with the mat plan template, if one was chosen) into the activity,
		/// on the document's database.
		/// </summary>
		private void PutActivity(IActivityModel activity, IImportService importService, string filePath, string requestTemplateFilePath, IImportContext context)
		{
			importService.ImportRequest(Document.DB, activity, filePath, requestTemplateFilePath, context);
		}

		/// <summary>
		/// Inserts one row into the table with the values the action sets by column name.
		/// </summary>
		private static void InsertRow(SQLiteDB db, string tableName, Action<Dictionary<string, object>> action)
		{
			var values = new Dictionary<string, object>();
			action(values);
			using (var command = db.CreateCommandInsert(tableName, values.Keys))
				db.Insert(command, values.Values.ToArray());
		}

		/// <summary>
		/// The reports of the activity's grouping and the folder of the user's own reports; a
		/// report of a location runs on its sportsmen.
		/// </summary>
		public void InitializeReports()
		{
			Reports = new ObservableCollection<IMenuItem>();
			this.BuildReportsMenuTreeV2(Reports, GetGroupingBy);
			foreach (var item in Reports.OfType<MenuItemModel>().Where(i => i.Grouping != MenuItemModel.MenuItemGrouping.Fights && i.Grouping != MenuItemModel.MenuItemGrouping.Teams))
				item.Grouping = MenuItemModel.MenuItemGrouping.Sportsmen;
			Reports.Add(new MenuItemModel { Header = Resources.MyReports, ItemCommand = new DelegateCommand(OpenReportsPath) });
		}

		protected void OpenReportsPath()
		{
			var processInfo = new ProcessStartInfo();
			processInfo.FileName = "explorer.exe";
			// The path is wrapped in quotes so folder names with spaces reach explorer as one
			// argument.
			processInfo.Arguments = "\"" + EnvironmentService.LocalReportsDir + "\"";
			Process.Start(processInfo);
		}


		protected virtual void OnExportFiles()
		{
		}

		/// <summary>
		/// Marks the document dirty: listeners are notified first, then a single trailing "*" is
		/// appended to the title; repeated calls never add a second one.
		/// </summary>
		protected void RaiseModified()
		{
			Modified?.Invoke(this, EventArgs.Empty);
			if (Convert.ToString(Title).EndsWith("*") == false)
			{
				Title += "*";
			}
		}

		protected void RefreshActivity()
		{
			Activity.Assign(Document.DB.GetActivityModels(Activity.CompetitionId).Single(a => a.Id == Activity.Id));
		}

		#endregion 

		#region IEditableObject

		void IEditableObject.BeginEdit()
        {
        }

        void IEditableObject.CancelEdit()
        {
        }

		void IEditableObject.EndEdit()
		{
		}

		#endregion
	}
}
