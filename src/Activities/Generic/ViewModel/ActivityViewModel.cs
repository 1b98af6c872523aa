using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Input;
using GaldeDex.Activities.Generic.Model;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Data;
using GaldeDex.DataObjects.Json.Put;
using GaldeDex.DataObjects.Model;
using GaldeDex.DataObjects.Model.Schemas;
using GaldeDex.Data.Schemas;
using GaldeDex.Excel;
using GaldeDex.Localization;
using GaldeDex.Log;
using GaldeDex.Model;
using GaldeDex.Services;
using GaldeDex.Utilities;
using GaldeDex.ViewModel;
using GaldeDex.MVVM;
using GaldeDex.Windows;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using Microsoft.Win32;

namespace GaldeDex.Activities.Generic.ViewModel
{
	public abstract class ActivityViewModel : AvalonDocumentViewModel, IActivityDocumentContent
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
						Title = Activity.Model.Title;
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
				return DocumentFuncItem.GetDocument(this);
			}
		}

		/// <summary>
		/// Backed by the shared dock manager, so every document reads and writes the same
		/// properties-panel visibility.
		/// </summary>
		public bool IsEditing
		{
			get => AvalonDockManager.Instance.LayoutPropertiesPanelVisible;
			set => AvalonDockManager.Instance.LayoutPropertiesPanelVisible = value;
		}

		public ObservableCollection<IMenuItem> Reports
		{
			get => GetProperty(() => Reports);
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
			HeaderMouseDownCommand = new DelegateCommand<MouseButtonEventArgs>(HeaderMouseDown);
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
                    menuItem.IsEditing = IsEditing;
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
				GaldeDex.Common.OpenTextEditor(query);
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
				oldActivity.ModelChanged -= Activity_PropertyChanged;
				oldActivity.Modified -= Activity_Modified;
			}
			if (Activity != null)
			{
				Activity.ModelChanged += Activity_PropertyChanged;
				Activity.Modified += Activity_Modified;

				Title = Activity.Model.Title;
				// Each newly assigned activity triggers a refresh through the command, which calls
				// Refresh directly and does not consult CanRefresh.
				RefreshCommand.Execute(null);
			}
		}

		public sealed override void OnClose(CancelEventArgs e)
		{
			// Closing is cancelled unless the user answers Yes; base.OnClose still runs afterwards
			// with the cancel flag set.
			e.Cancel = !Confirm(Resources.Exit_from_Document_question);

			base.OnClose(e);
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
			return false;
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
			return false;
		}

		protected virtual bool CanImportSite()
		{
			return false;
		}

		private bool Confirm(string message)
		{
			// With no message box service available the action counts as confirmed, so closing or
			// importing proceeds without asking.
			return (MessageBoxService == null) || (MessageBoxService.ShowMessage(message, Resources.Confirm, MessageButton.YesNo, MessageIcon.Question) == MessageResult.Yes);
		}

		private void ExportDataSite()
		{
			var competition = CreateActivityObject();
			int count = competition.DisciplineGroups.SelectMany(dg => dg.Disciplines.SelectMany(d => d.Participants)).Count();
			// Export proceeds only when every request carries exactly as many participants as all
			// disciplines together; one mismatching request cancels the export and only logs a
			// message. With no requests, All is true and the export runs.
			if (competition.Requests.All(r => r.Participants.Count == count))
			{
				var table = competition.CreateXlTable();
				var environmentService = GetService<IEnvironmentService>(GaldeDex.Services.EnvironmentService.ServiceName);
				// The extension depends on the concrete activity type: weight-category activities
				// write "rqw", tatami activities write "rqt". Any other type leaves ext null, so
				// the file name ends with a bare dot.
				string ext = null;
				if (Activity is WeightCategoryActivityModel)
				{
					ext = "rqw";
				}
				if (Activity is TatamiActivityModel)
				{
					ext = "rqt";
				}
				// The file is named after the competition Unid inside the data folder, so a second
				// export of the same competition overwrites the earlier file.
				string filename = System.IO.Path.Combine(environmentService[ConstKeys.PATH_DATA], string.Concat(competition.Unid, ".", ext));
				// Progress is reset before the background save starts; the last callback below
				// reports save progress back into it.
				ProgressTitle = Resources.Export_data_progress;
				Progress = 0;
				ExecuteAsync(
					() =>
					{
						table.Save(filename);
					},
					it =>
					{
						Info($"{Resources.Export_file_successed_message} {Resources.File}:");
						Info(filename);
					},
					it =>
					{
						LogService.LogError(this.GetType(), it.Exception);
						MessageBoxService.ShowMessage($"{this.GetType().Name}.Export error: {it.Exception.Message}");
					},
					t =>
					{
						Progress = t.ProgressValue;
					});
			}
			else
			{
				Info($"\"{Activity?.Title}\". Participants count mismatch!!!");
			}
		}

		private void ExportFilesSite()
		{
			OnExportFiles();
		}

		private void Info(string message)
		{
			SessionService.SessionLog.AddMessage(message);
		}

		/// <summary>
		/// Imports an entry file. A Yes to the template question asks for a mat distribution
		/// template that is applied after import; a No imports without a template. Either path runs
		/// only after the deletion prompt is confirmed.
		/// </summary>
		private void ImportFile()
		{
			try
			{
				ImportFileDialogService.Filter = "Файлы данных (*.rqe)|*.rqe";
				if (!string.IsNullOrEmpty(EnvironmentService[ConstKeys.MY_DOCUMENTS]))
				{
					ImportFileDialogService.DefaultPath = EnvironmentService[ConstKeys.MY_DOCUMENTS];
				}
				ImportFileDialogService.Title = Resources.Open_file_title;
				if (ImportFileDialogService.ShowDialog())
				{
					if (MessageBoxService != null)
					{
						if (MessageBoxService.ShowMessage("Выбрать шаблон распределения участников по ковру?",
							"Вопрос", MessageButton.YesNo, MessageIcon.Question) == MessageResult.Yes)
						{
							OpenFileDialog openTemplateFileDialog = new OpenFileDialog()
							{
								CheckFileExists = true,
								CheckPathExists = true,
								DefaultExt = "rqt",
								Filter = "Файлы данных (*.rqt)|*.rqt",
								InitialDirectory = EnvironmentService[ConstKeys.PATH_PLANS],
								Title = Resources.Open_file_title
							};
							bool? dialogResult = openTemplateFileDialog.ShowDialog();
							if (dialogResult == true)
							{
								if (IoC.Resolve<ISession>().MessageBoxService.ShowMessage(Resources.Delete_request_message, Resources.Confirm, MessageButton.YesNo, MessageIcon.Question) == MessageResult.Yes)
								{
									var filePath = ImportFileDialogService.GetFullFileName();
									var requestTemplateFilePath = openTemplateFileDialog.FileName;
									ExecuteAsync(
										() =>
										{
											var viewModel = new SelectRequestsViewModel(true, true);
                                            // The delete modes depend on the chosen file: an "rqt"
                                            // file deletes everything but keeps participants out,
                                            // any other file deletes competitions and all
                                            // participants out.
                                            if (ImportFileDialogService.GetFullFileName().EndsWith("rqt"))
                                            {
                                                viewModel.DeleteMode = GaldeDex.ViewModel.DeleteMode.All;
                                                viewModel.ParticipantOutDeleteMode = ParticipantOutDeleteMode.None;
                                            }
                                            else
                                            {
                                                viewModel.DeleteMode = GaldeDex.ViewModel.DeleteMode.Competitions;
                                                viewModel.ParticipantOutDeleteMode = ParticipantOutDeleteMode.All;
                                            }
											return viewModel;
										},
										IoC.ServiceContainer.GetRequiredService<IViewModelService>().ShowAsync,
										it =>
										{
											if (it.Result == true)
											{
												SQLiteDB db = null;
												var context = new ImportContext(it.Parameter as SelectRequestsViewModel);
												string unid = null;
												Action<SQLiteDBTransaction> action = null;
												ExecuteAsync(
													() =>
													{
														var importService = GetService<IImportService>(ImportService.ServiceName);
														// An activity without Unid is created from the file
														// and its new Unid is kept for the history record;
														// no database is opened in that case, so no history
														// row is written.
														if (string.IsNullOrEmpty(Activity.Unid))
														{
															// Activity by Requests All
															unid = PutActivity(this, null, importService, filePath, context);
														}
														else if (filePath.EndsWith("rqt"))
														{
															unid = Activity.Unid;
															// Competition by Activity All
															db = EnvironmentService.OpenDB(GaldeDex.Data.Schemas.PredefinedSchemas.Tatami);
															db.ExecuteTransaction(transaction =>
															{
																PutActivity(Activity, transaction, importService, filePath, context);
															});
                                                            OnImportActivityCompleted(Activity, this.EnvironmentService, this.LogService, this.SessionService);
                                                            Activity.GetService<IModifiedService>()?.ResetModified();

                                                            GaldeDex.DataObjects.Json.Get.CompetitionObject competition = GetCompetitionObject(Activity as ActivityModel);
                                                            OnApplyPlans(competition, requestTemplateFilePath);
                                                        }
                                                        else
                                                        {
															// Any other file is imported once per activity of
															// the competition, each in its own transaction; unid
															// ends as the last activity's Unid, and only that is
															// written to history.
															var competition = (Activity as ICompetitionContent).Model;
															foreach (var activity in competition.ActivityList)
															{
																// Competition by Activity All
																unid = activity.Unid;
																db = EnvironmentService.OpenDB(GaldeDex.Data.Schemas.PredefinedSchemas.Tatami);
																// Pre-processing runs only when the context says no
																// requests are deleted.
																if (context.RequestsDeleteMode == RequestsDeleteMode.None)
																{
																	importService.PreProcess(db, PredefinedSchemas.Tatami, filePath, context);
																}
																db.ExecuteTransaction(transaction =>
																{
																	PutActivity(activity, transaction, importService, filePath, context);
																});

                                                                OnImportActivityCompleted(activity, this.EnvironmentService, this.LogService, this.SessionService);
                                                                activity.GetService<IModifiedService>()?.ResetModified();
                                                            }

                                                            GaldeDex.DataObjects.Json.Get.CompetitionObject competition2 = GetCompetitionObject(Activity as ActivityModel);
                                                            OnApplyPlans(competition2, requestTemplateFilePath);
                                                        }
													},
													() =>
													{
														FileInfo file = new FileInfo(filePath);
														action = transaction =>
														{
															transaction["file"] = file.Name;
															transaction["activity_unid"] = unid;
														};
														Info($"{Resources.Import_message} {file.Name} {Resources.Import_successed_message}!");
														// The history row is written only when a database
														// was opened, that is, for an existing activity.
														db?.ExecuteNonQuery(SQLiteInsertCommand.GetCommand("ImportHistory", action));
														OnImported();
														RefreshAll();
													},
													it2 =>
													{
														LogService.LogError(GetType(), it2.Exception);
														MessageBoxService.ShowMessage($"{GetType().Name}.Import error: {it2.Exception.Message}");
													});
											}
										},
										it =>
										{
										});
								}
							}
						}
						else
						{
							if (IoC.Resolve<ISession>().MessageBoxService.ShowMessage(Resources.Delete_request_message, Resources.Confirm, MessageButton.YesNo, MessageIcon.Question) == MessageResult.Yes)
							{
								SQLiteDB db = null;
								var context = new ImportContext();
								var filePath = ImportFileDialogService.GetFullFileName();
								string unid = null;
								Action<SQLiteDBTransaction> action = null;
								ExecuteAsync(
									() =>
									{
										var importService = GetService<IImportService>("ImportService");
										if (string.IsNullOrEmpty(Activity.Unid))
										{
											// Activity by Requests All
											unid = PutActivity(this, null, importService, filePath, context);
										}
										else if (filePath.EndsWith("rqt"))
										{
											unid = Activity.Unid;
											// Competition by Activity All
											db = EnvironmentService.OpenDB(GaldeDex.Data.Schemas.PredefinedSchemas.Tatami);
											db.ExecuteTransaction(transaction =>
											{
												PutActivity(Activity, transaction, importService, filePath, context);
											});
										}
										else
										{
											var competition = (Activity as ICompetitionContent).Model;
											foreach (var activity in competition.ActivityList)
											{
												// Competition by Activity All
												unid = activity.Unid;
												db = EnvironmentService.OpenDB(GaldeDex.Data.Schemas.PredefinedSchemas.Tatami);
                                                // An "rqe" file forces full deletion of requests and
                                                // participants out and pre-processes once here; the
                                                // following check then skips the second pre-process.
                                                if (filePath.EndsWith("rqe"))
                                                {
                                                    context.RequestsDeleteMode = RequestsDeleteMode.All;
													context.ParticipantOutDeleteMode = ParticipantOutDeleteMode.All;
													importService.PreProcess(db, PredefinedSchemas.Tatami, filePath, context);
                                                }
                                                if (context.RequestsDeleteMode == RequestsDeleteMode.None)
												{
													importService.PreProcess(db, PredefinedSchemas.Tatami, filePath, context);
												}
												db.ExecuteTransaction(transaction =>
												{
													PutActivity(activity, transaction, importService, filePath, context);
												});
											}
										}
									},
									() =>
									{
										FileInfo file = new FileInfo(filePath);
										action = transaction =>
										{
											transaction["file"] = file.Name;
											transaction["activity_unid"] = unid;
										};
										Info($"{Resources.Import_message} {file.Name} {Resources.Import_successed_message}!");
										db?.ExecuteNonQuery(SQLiteInsertCommand.GetCommand("ImportHistory", action));

                                        // Without a template, completion handling and plan
                                        // application run in the success callback, after the
                                        // background import finished; plans are applied with no
                                        // template path.
                                        if (string.IsNullOrEmpty(Activity.Unid))
                                        {
                                            // Activity by Requests All
                                        }
                                        else if (filePath.EndsWith("rqt"))
                                        {
                                            OnImportActivityCompleted(Activity, this.EnvironmentService, this.LogService, this.SessionService);
                                            Activity.GetService<IModifiedService>()?.ResetModified();

                                            GaldeDex.DataObjects.Json.Get.CompetitionObject competition = GetCompetitionObject(Activity as ActivityModel);
                                            OnApplyPlans(competition, null);
                                        }
                                        else
                                        {
                                            var competition = (Activity as ICompetitionContent).Model;
                                            foreach (var activity in competition.ActivityList)
                                            {
                                                // Competition by Activity All

                                                OnImportActivityCompleted(activity, this.EnvironmentService, this.LogService, this.SessionService);
                                                activity.GetService<IModifiedService>()?.ResetModified();
                                            }

                                            GaldeDex.DataObjects.Json.Get.CompetitionObject competition2 = GetCompetitionObject(Activity as ActivityModel);
                                            OnApplyPlans(competition2, null);
                                        }

                                        OnImported();
                                        RefreshAll();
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
		/// Imports every "rqe" file found in the data folder into every activity of the
		/// competition; a missing or invalid folder leaves the list empty and nothing is imported.
		/// </summary>
		private void ImportSite()
		{
			List<string> files = new List<string>();
			if (IsPath(EnvironmentService[ConstKeys.PATH_DATA]))
			{
				files.AddRange(Directory.GetFiles(EnvironmentService[ConstKeys.PATH_DATA], "*.rqe"));
			}

			SQLiteDB db = null;
			var context = new Kurash.Activities.Tatami.Model.SimpleImportContext();
			string unid = null;

			Action<SQLiteDBTransaction> action = null;
			ExecuteAsync(
				() =>
				{
					var importService = GetService<IImportService>("ImportService");
					// Competition by Activity All
					var competition = (Activity as ICompetitionContent).Model;
					foreach (var activity in competition.ActivityList)
					{
						foreach (var filePath in files)
						{
							unid = activity.Unid;
							db = EnvironmentService.OpenDB(GaldeDex.Data.Schemas.PredefinedSchemas.Tatami);
							if (context.RequestsDeleteMode == RequestsDeleteMode.None)
							{
								importService.PreProcess(db, PredefinedSchemas.Tatami, filePath, context);
							}
							db.ExecuteTransaction(transaction =>
							{
								PutActivity(activity, transaction, importService, filePath, context);
							});

                            // Completion handling and the history row run after each file, so
                            // every file of every activity gets its own history entry.
                            OnImportActivityCompleted(activity, this.EnvironmentService, this.LogService, this.SessionService);

                            FileInfo file = new FileInfo(filePath);
							action = transaction =>
							{
								transaction["file"] = file.Name;
								transaction["activity_unid"] = unid;
							};
							Info($"{Resources.Import_message} {file.Name} {Resources.Import_successed_message}!");
							db.ExecuteNonQuery(SQLiteInsertCommand.GetCommand("ImportHistory", action));
						}
						// Imported handlers and a full refresh run once per activity, from inside
						// the background work rather than from the empty success callback.
						OnImported();
						RefreshAll();
					}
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
		/// Reports and the export command are offered only to a super user; the folder item is
		/// added to the shared report collection from the environment.
		/// </summary>
		public void InitializeReports()
		{
			if (EnvironmentService.IsSuperUser)
			{
				Reports = EnvironmentService.Reports;
				Reports.Add(new FuncItem(this, Resources.My_reports_path, Icon.Folder_my_reports, OpenReportsPath));
				AddCommand("ExportReport", Resources.Export_report, Icon.Reports);
			}
		}

		protected void OpenReportsPath()
		{
			var processInfo = new ProcessStartInfo();
			processInfo.FileName = "explorer.exe";
			// The path is wrapped in quotes so folder names with spaces reach explorer as one
			// argument.
			processInfo.Arguments = "\"" + EnvironmentService[ConstKeys.PATH_REPORTS] + "\"";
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
			if (Title.EndsWith("*") == false)
			{
				Title += "*";
			}
		}

		protected void RefreshActivity()
		{
			Activity.Refresh();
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
