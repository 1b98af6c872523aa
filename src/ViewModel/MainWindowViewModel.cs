using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;

using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.MVVM;
using GaldeDex.Services;
using GaldeDex.Data;
using GaldeDex.Model;
using GaldeDex.DataObjects.Json.Get;

namespace GaldeDex.ViewModel
{
	public sealed class MainWindowViewModel : ViewModelBase
	{
		#region Конструктор

		public MainWindowViewModel()
		{
			Init();
		}

		#region Методы

		private void Init()
		{
			AboutCommand = new DelegateCommand(About);
			CheckForUpdatesCommand = new DelegateCommand(CheckForUpdates, CanCheckForUpdates);
			ClosedCommand = new DelegateCommand<EventArgs>(Closed);
			CloseFileCommand = new DelegateCommand(CloseFile, CanCloseFile);
			ClosingCommand = new DelegateCommand<CancelEventArgs>(Closing);
			ContentRenderedCommand = new DelegateCommand<EventArgs>(ContentRendered);
			ExitCommand = new DelegateCommand(Exit, CanExit);
			FeedbackCommand = new DelegateCommand(Feedback, CanFeedback);
			InstallNewVersionCommand = new DelegateCommand(InstallNewVersion, CanInstallNewVersion);
			LoadedCommand = new DelegateCommand<EventArgs>(Loaded);
			LoginCommand = new DelegateCommand(Login);
			NewCompetitionCommand = new DelegateCommand(NewCompetition, CanNewCompetition);
			NewFileCommand = new DelegateCommand(NewFile, CanNewFile);
			OpenFileCommand = new DelegateCommand(OpenFile, CanOpenFile);
			OptionsCommand = new DelegateCommand(Options);
			SaveFileCommand = new DelegateCommand(SaveFile, CanSaveFile);
			SaveFileAsCommand = new DelegateCommand(SaveFileAs, CanSaveFileAs);

			Languages = new ObservableCollection<IMenuItem>();
			UpdateLanguages();
		}

		#endregion

		#endregion

		#region Свойства

		public ICommand AboutCommand { get; set; }

		public IDelegateCommand CheckForUpdatesCommand { get; set; }

		public ICommand ClosedCommand { get; set; }

		public ICommand CloseFileCommand { get; set; }

		public ICommand ClosingCommand { get; set; }

		public ICommand ContentRenderedCommand { get; set; }

		public ICommand ExitCommand { get; set; }

		public ICommand FeedbackCommand { get; set; }

		public IDelegateCommand InstallNewVersionCommand { get; set; }

		public ICommand LoadedCommand { get; set; }

		public ICommand LoginCommand { get; set; }

		public ICommand NewCompetitionCommand { get; set; }

		public ICommand NewFileCommand { get; set; }

		public ICommand OpenFileCommand { get; set; }

		public ICommand OptionsCommand { get; set; }

		public ICommand SaveFileCommand { get; set; }

		public ICommand SaveFileAsCommand { get; set; }

		public IDockManagerViewModel DockManagerViewModel
		{
			get { return _dockManagerViewModel; }
			set
			{
				var oldDockManagerViewModel = _dockManagerViewModel;
				_dockManagerViewModel = value;
				OnDockManagerViewModelChanged(oldDockManagerViewModel);
			}
		}

		private IDockManagerViewModel _dockManagerViewModel;

		public bool IsInDebugMode
		{
			get
			{
#if DEBUG
				return true;
#else
				return false;
#endif
			}
		}

		public bool IsLoading { get; set; }

		public ObservableCollection<IMenuItem> Languages { get; set; }

		public string LoadingText { get; set; }

		public object Title { get; set; }

		#endregion

		#region IService

		public IEnvironmentService EnvironmentService
		{
			get { return GetService<IEnvironmentService>(); }
		}

		private ILogService LogService
		{
			get { return GetService<ILogService>(); }
		}

		private IMessageBoxService MessageBoxService
		{
			get { return GetService<IMessageBoxService>(); }
		}

		private IOpenFileDialogService OpenFileDialogService
		{
			get { return GetService<IOpenFileDialogService>(Constants.OPEN_COMPETITION_DIALOG_SERVICE_NAME); }
		}

		private IOpenFileDialogService ImportFileDialogService
		{
			get { return GetService<IOpenFileDialogService>(Constants.IMPORT_DIALOG_SERVICE_NAME); }
		}

		private ISessionService SessionService
		{
			get { return GetService<ISessionService>(); }
		}

		public IUpdateService UpdateService
		{
			get { return GetService<IUpdateService>(); }
		}

		private IFeedbackService FeedbackService
		{
			get { return GetService<IFeedbackService>(); }
		}

		private IWebService WebService
		{
			get { return GetService<IWebService>(); }
		}

		#endregion

		#region Methods

		private void Closed(EventArgs arg)
		{
			SessionService.Logout();

			var name = SessionService.Session.UserName;
			LogService.LogInfoFormat("Close Tkd Draw -userName username='{0}'", name);
		}

		private void Closing(System.ComponentModel.CancelEventArgs arg)
		{
			SaveOpenedFiles();
			DockManagerViewModel.CloseAll(arg);

			FeedbackService.Dispose();
		}

		private void ContentRendered(EventArgs arg)
		{
		}

		private void DockManagerViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "ActiveDocument":
					UpdateTitle();
					break;
				default:
					break;
			}
		}

		private void Loaded(EventArgs arg)
		{
			LoadRecentFiles();
		}

		private void OnDockManagerViewModelChanged(IDockManagerViewModel oldDockManagerViewModel)
		{
			if (oldDockManagerViewModel != null)
				oldDockManagerViewModel.PropertyChanged -= DockManagerViewModel_PropertyChanged;

			if (DockManagerViewModel != null)
				DockManagerViewModel.PropertyChanged += DockManagerViewModel_PropertyChanged;
		}

		private void UpdateService_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "IsUpdateAvailable")
				InstallNewVersionCommand.RaiseCanExecuteChanged();
		}

		private void UpdateService_RestartRequired(object sender, EventArgs e)
		{
			EnvironmentService.Shutdown();
		}

		#region Commands

		private void About()
		{
			ShowDialog("aboutDialog", new AboutViewModel());
		}

		private void CheckForUpdates()
		{
			UpdateService.CheckForUpdatesBackground();
		}

		private bool CanCheckForUpdates()
		{
			return UpdateService != null;
		}

		private bool CanCloseFile()
		{
			return DockManagerViewModel.OpenedFiles.Count > 0 && !DockManagerViewModel.OpenedFiles.Any(doc => doc.IsModified);
		}

		private bool CanExit()
		{
			return true;
		}

		private bool CanFeedback()
		{
			return true;
		}

		private bool CanInstallNewVersion()
		{
			return UpdateService != null && UpdateService.IsUpdateAvailable;
		}

		private bool CanNewCompetition()
		{
			return true;
		}

		private bool CanNewFile()
		{
			return true;
		}

		private bool CanOpenFile()
		{
			return true;
		}

		private bool CanSaveFile()
		{
			return DockManagerViewModel.ActiveDocument != null && DockManagerViewModel.ActiveDocument.IsModified;
		}

		private bool CanSaveFileAs()
		{
			return DockManagerViewModel.ActiveDocument != null;
		}

		private void CloseFile()
		{
			var document = DockManagerViewModel.ActiveDocument;
			SessionService.Session.RemoveOpenedCompetitionFilePath(document.GetFilePath());
			DockManagerViewModel.Close(document);
		}

		/// <summary>
		///   Makes a new competition document; setup fills it, then its activities are picked.
		/// </summary>
		private void CreateNewFile(Action<ICompetitionDocumentContent> setup)
		{
			var document = new DocumentViewModel() { DocumentFile = new DocumentFileModel() };
			Open(document);
			setup(document);
			SelectActivities(document);
		}

		/// <summary>
		///   Offers the catalogue's activities of the program; the ticked ones are written to the new
		///   competition and opened in its document.
		/// </summary>
		private void SelectActivities(DocumentViewModel document)
		{
			var supported = GetService<IActivityService>().GetSupportedActivities().ToList();
			var viewModel = new ActivitiesViewModel() { Activities = new ObservableCollection<ActivityModelItem>(supported.Select(a => new ActivityModelItem() { Name = a.Title })) };
			Messenger.Default.Register<RequestEvent<ObservableCollection<ActivityModelItem>, ObservableCollection<ActivityModelItem>>>(viewModel, e =>
			{
				if (e.Sender != viewModel)
					return;
				Messenger.Default.Unregister(viewModel);
				using (var transaction = document.DB.BeginTransaction())
				{
					foreach (var item in e.Value)
					{
						// The catalogue's activity of the ticked program says whether it is a team one ("team.kerugi").
						var type = supported.First(a => a.Title == item.Name).Value;
						document.DB.CreateActivity(document.Competition.Id.Value, item.Name, type, e.Value.IndexOf(item), ((GaldeDex.Data.Model.ActivityString)type).ActivityItem.Name.StartsWith("team."));
					}
					transaction.Commit();
				}
				document.LoadActivities(new InvokeWithAnimationEventArgs());
				viewModel.Close();
			});

			ShowDialog("activitiesDialog", viewModel);
		}

		/// <summary>
		///   Initializes the document (its database and activities) and shows it as the active one.
		/// </summary>
		private void Open(DocumentViewModel document)
		{
			((ISupportParentViewModel)document).ParentViewModel = this;
			document.InvokeWithAnimation += InvokeWithAnimation;
			document.Initialize(new InvokeWithAnimationEventArgs());
			DockManagerViewModel.OpenedFiles.Add(document);
			DockManagerViewModel.ActiveDocument = document;
		}

		private void Exit()
		{
			EnvironmentService.Shutdown();
		}

		private void Feedback()
		{
			FeedbackService.CreateScreenshot();
			ShowDialog("feedbackDialog", new FeedbackViewModel());
		}

		private void InstallNewVersion()
		{
			if (UpdateService != null && UpdateService.IsUpdateAvailable)
			{
				InvokeWithAnimation(this, new InvokeWithAnimationEventArgs() { BusyStateWithAnimation = false, BusyStateText = "Updaing application to version " + UpdateService.OnlineVersion });
				UpdateService.PropertyChanged += UpdateService_PropertyChanged;
				try
				{
					UpdateService.RestartRequired += UpdateService_RestartRequired;
					if (UpdateService.UpdateType == UpdateType.Background)
						UpdateService.InstallUpdateSync();
					else
						UpdateService.InstallUpdate();
				}
				finally
				{
					UpdateService.PropertyChanged -= UpdateService_PropertyChanged;
					UpdateService.RestartRequired -= UpdateService_RestartRequired;
				}
			}
		}

		private void InvokeWithAnimation(object sender, InvokeWithAnimationEventArgs e)
		{
			this.IsLoading = e.BusyStateWithAnimation;
			this.LoadingText = e.BusyStateText;

			if (e.Action != null)
				e.Action();
		}

		private void LoadRecentFiles()
		{
			var filePath = SessionService.Session.GetOpenedCompetitionFilePath();
			if (String.IsNullOrWhiteSpace(filePath))
				return;

			InvokeWithAnimation(this, new InvokeWithAnimationEventArgs() { BusyStateWithAnimation = false, BusyStateText = "Opening files..." });
			try
			{
				OpenFile(filePath);
			}
			catch
			{
				throw;
			}
		}

		private void Login()
		{
			ShowDialog("sessionDialog", new SessionViewModel());
		}

		private void NewCompetition()
		{
			CreateNewFile(setup: NewViewModel =>
			{
				NewViewModel.SaveToDataBase();
			});
		}

		private void NewFile()
		{
			var viewModel = new CompetitionsViewModel();
			//  Click: the competition picked from the web service's list becomes a new document
			Messenger.Default.Register<RequestEvent<CompetitionObject, CompetitionObject>>(viewModel, e =>
			{
				if (e.Sender != viewModel)
					return;
				Messenger.Default.Unregister(viewModel);
				CreateNewFile(document =>
				{
					document.Competition.ExtId = e.Value.Id;
					document.Competition.Name = e.Value.Name;
					document.Competition.Location = e.Value.Location;
					document.Competition.DateFrom = e.Value.DateFrom;
					document.Competition.DateTo = e.Value.DateTo;
					document.CompetitionLevel = e.Value.Level;
					document.SaveToDataBase();
				});

				viewModel.Close();
			});

			ShowDialog("competitionsDialog", viewModel);
		}

		/// <summary>
		///   Initializes the dialog's view model and shows it through the view's window service of that name.
		/// </summary>
		private void ShowDialog(string serviceName, GaldeDex.MVVM.ViewModel viewModel)
		{
			viewModel.Initialize();
			GetService<IWindowService>(serviceName).Show(viewModel, null, this);
		}

		/// <summary>
		///   Attempts to open a tournament.
		/// </summary>
		private void OpenFile()
		{
			var result = OpenFileDialogService.ShowDialog();
			if (result == true)
				OpenFile(OpenFileDialogService.GetFullFileName());
		}

		private void OpenFile(string filePath)
		{
			var d = new DocumentViewModel() { DocumentFile = new DocumentFileModel(filePath) };
			Open(d);
			SessionService.Session.AddOpenedCompetitionFilePath(filePath);
		}

		/// <summary>
		///   Shows the options page.
		/// </summary>
		private void Options()
		{
			ShowDialog("optionsDialog", new OptionsViewModel());
		}

		/// <summary>
		///   Attempts to save the active document.
		/// </summary>
		private void SaveFile()
		{
			if (DockManagerViewModel.ActiveDocument is ICompetitionDocumentContent)
				DockManagerViewModel.ActiveDocument.Save();
		}

		private void SaveFileAs()
		{
			if (DockManagerViewModel.ActiveDocument is ICompetitionDocumentContent)
				DockManagerViewModel.ActiveDocument.SaveAs();
		}

		private void SaveOpenedFiles()
		{
			foreach (var file in DockManagerViewModel.OpenedFiles.Where(x => x.IsModified))
				file.Save();
		}

		private void UpdateTitle()
		{
			Title = DockManagerViewModel.Title;
		}

		private void SelectLanguage(IMenuItem item)
		{
			if (item != null)
			{
				item.IsChecked = true;
				EnvironmentService.ChangeLanguage((string)item.Tag);

				foreach (var item1 in Languages.Where(x => x != item))
				{
					item1.IsChecked = false;
				}
			}
		}

		/// <summary>
		///   The interface languages; the one of the UICulture setting is checked.
		/// </summary>
		private void UpdateLanguages()
		{
			Languages.Clear();
			foreach (var name in new[] { "ru-RU", "en-US" })
			{
				var item = new MenuItemModel() { Header = name == "ru-RU" ? Properties.MyResources.ResourceManager.Russian : Properties.MyResources.ResourceManager.English, Tag = name, IsCheckable = true, IsChecked = name == Properties.Settings.Default.UICulture };
				item.ItemCommand = new DelegateCommand(() => SelectLanguage(item));
				Languages.Add(item);
			}
		}

		#endregion

		#endregion
	}
}
