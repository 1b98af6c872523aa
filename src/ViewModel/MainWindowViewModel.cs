using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.Native;

using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.MVVM;
using GaldeDex.Services;
using GaldeDex.Data;
using GaldeDex.Model;
using SQLiteDBParameter = System.Data.SQLite.SQLiteParameter;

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

		public IDockManagerViewModel DockManagerViewModel { get; set; }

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
			DockManagerViewModel.Closing();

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

		private void Loaded(System.Windows.RoutedEventArgs arg)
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
		}

		#region Commands

		private void About()
		{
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
			return DockManagerViewModel.ActiveDocument != null && (DockManagerViewModel.ActiveDocument.Contents is ICompetitionDocumentContent || DockManagerViewModel.ActiveDocument.Contents is IStreamDocumentContent) && DockManagerViewModel.ActiveDocument.IsModified;
		}

		private bool CanSaveFileAs()
		{
			return DockManagerViewModel.ActiveDocument != null && (DockManagerViewModel.ActiveDocument.Contents is ICompetitionDocumentContent || DockManagerViewModel.ActiveDocument.Contents is IStreamDocumentContent);
		}

		private void CloseFile()
		{
			if (DockManagerViewModel.ActiveDocument.Contents is ICompetitionDocumentContent)
			{
				(DockManagerViewModel.ActiveDocument.Contents as ICompetitionDocumentContent).RemoveFromDB(SessionService.Session.UserID);
				SessionService.Session.RemoveOpenedCompetitionFilePath((DockManagerViewModel.ActiveDocument.Contents as ICompetitionDocumentContent).FilePath);
				DockManagerViewModel.OpenedFiles.Remove(DockManagerViewModel.ActiveDocument);
			}

			if (DockManagerViewModel.ActiveDocument.Contents is IStreamDocumentContent)
			{
				DockManagerViewModel.OpenedFiles.Remove(DockManagerViewModel.ActiveDocument);
			}
		}

		private void CreateNewFile(Action<ICompetitionDocumentContent> setup)
		{
			var viewModel = new CompetitionsViewModel(SessionService.Session.UserID, true);
			viewModel.CompetitionCreated += document =>
			{
				var transaction = new SQLiteDBTransaction();

				transaction.ExecuteNonQuery(@"INSERT INTO tblOptions (CountryName, FederationName, CountryCode, FontName, FontSize) 
																				      VALUES (@CountryName, @FederationName, @CountryCode, @FontName, @FontSize)",
																				new SQLiteDBParameter("@CountryName", AppConfigurationContext.Tkd.Competition.General.Organization.CountryName),
																				new SQLiteDBParameter("@FederationName", AppConfigurationContext.Tkd.Competition.General.Organization.FederationName),
																				new SQLiteDBParameter("@CountryCode", AppConfigurationContext.Tkd.Competition.General.Organization.CountryCode),
																				new SQLiteDBParameter("@FontName", AppConfigurationContext.Tkd.Competition.ProtocolsForms.ProtocolForm.FontName),
																				new SQLiteDBParameter("@FontSize", AppConfigurationContext.Tkd.Competition.ProtocolsForms.ProtocolForm.FontSize));

				transaction.ExecuteNonQuery(@"INSERT INTO tblEvents (EventID, EventName, LocationID, StartDate, EndDate) 
																						 VALUES (@EventID, 
																										@EventName, 
																										@LocationID, 
																										@StartDate, 
																										@EndDate)", 
																						new SQLiteDBParameter("@EventID", AppConfigurationContext.Tkd.Competition.General.EventInformation.EventID),
																						new SQLiteDBParameter("@EventName", AppConfigurationContext.Tkd.Competition.General.EventInformation.EventName),
																						new SQLiteDBParameter("@LocationID", AppConfigurationContext.Tkd.Competition.General.EventInformation.LocationID),
																						new SQLiteDBParameter("@StartDate", AppConfigurationContext.Tkd.Competition.General.EventInformation.StartDate),
																						new SQLiteDBParameter("@EndDate", AppConfigurationContext.Tkd.Competition.General.EventInformation.EndDate));

				transaction.ExecuteNonQuery(@"UPDATE osTzRes.tblEvents SET EventID = @EventID WHERE (EventID = '0')",
					new SQLiteDBParameter("@EventID", AppConfigurationContext.Tkd.Competition.General.EventInformation.EventID));

				#region Location

				transaction.ExecuteNonQuery(@"INSERT INTO tblLocations (Country, Province, City, Gym) 
																							  VALUES (@Country, @Province, @City, @Gym)",
					new SQLiteDBParameter("@Country", AppConfigurationContext.Tkd.Competition.General.EventInformation.LocationData.County),
					new SQLiteDBParameter("@Province", AppConfigurationContext.Tkd.Competition.General.EventInformation.LocationData.Province),
					new SQLiteDBParameter("@City", AppConfigurationContext.Tkd.Competition.General.EventInformation.LocationData.City),
					new SQLiteDBParameter("@Gym", AppConfigurationContext.Tkd.Competition.General.EventInformation.LocationData.Gym));

				var LocationID = transaction.ExecuteScalar("SELECT last_insert_rowid()").ToString();

				transaction.ExecuteNonQuery(@"UPDATE tblEvents SET LocationID = @LocationID WHERE (EventID = @EventID)",
					new SQLiteDBParameter("@LocationID", LocationID),
					new SQLiteDBParameter("@EventID", AppConfigurationContext.Tkd.Competition.General.EventInformation.EventID));

				transaction.ExecuteNonQuery(@"UPDATE tblOptions SET EventID = @EventID, LocationID = @LocationID ",
					new SQLiteDBParameter("@EventID", AppConfigurationContext.Tkd.Competition.General.EventInformation.EventID),
					new SQLiteDBParameter("@LocationID", LocationID));

				#endregion

				#region Officials

				#region Jury Officials

				foreach (var item in AppConfigurationContext.Tkd.Competition.General.JuryOfficials)
				{
					transaction.ExecuteNonQuery(@"INSERT INTO tblJuryOfficials (EventID,
																							  FunctionCode,
																							  Country,
																							  FederationName,
																							  CompetitionCategory, 
																							  CompetitionDivision,
																							  JuryOfficialPrefix, 
																							  JuryOfficialFirstName, 
																							  JuryOfficialMiddleName, 
																							  JuryOfficialLastName, 
																							  JuryOfficialSuffix, 
																							  JuryOfficialDegree,
																							  JuryOfficialIDNumber)  
																							  VALUES(@EventID,
																									  @FunctionCode,
																								  @Country,
																									  @FederationName,
																									  @CompetitionCategory,
																									  @CompetitionDivision,
																									  @JuryOfficialPrefix, 
																									  @JuryOfficialFirstName, 
																									  @JuryOfficialMiddleName, 
																									  @JuryOfficialLastName,  
																									  @JuryOfficialSuffix, 
																									  @JuryOfficialDegree,
																									  @JuryOfficialIDNumber)",
						new SQLiteDBParameter("@EventID", AppConfigurationContext.Tkd.Competition.General.EventInformation.EventID),
						new SQLiteDBParameter("@FunctionCode", item.FunctionCode),
						new SQLiteDBParameter("@Country", item.CountryCode),
						new SQLiteDBParameter("@FederationName", item.FederationName),
						new SQLiteDBParameter("@CompetitionCategory", item.Category),
						new SQLiteDBParameter("@CompetitionDivision", item.Division),
						new SQLiteDBParameter("@JuryOfficialPrefix", item.Prefix),
						new SQLiteDBParameter("@JuryOfficialFirstName", item.FirstName),
						new SQLiteDBParameter("@JuryOfficialMiddleName", item.MiddleName),
						new SQLiteDBParameter("@JuryOfficialLastName", item.LastName),
						new SQLiteDBParameter("@JuryOfficialSuffix", item.Suffix),
						new SQLiteDBParameter("@JuryOfficialDegree", item.Degree),
						new SQLiteDBParameter("@JuryOfficialIDNumber", item.IDNumber));

					item.RoundID = transaction.ExecuteScalar("SELECT last_insert_rowid()").ToString();
				}

				#region Recorders

				transaction.ExecuteNonQuery(@"INSERT INTO tblOfficials (JuryOfficialID, EventID, Status, FunctionCode, FunctionID, ReportType, Country, ReportDate) 
																							  VALUES (@JuryOfficialID, @EventID, @Status, @FunctionCode, @FunctionID, @ReportType, @Country, @ReportDate)",
																			new SQLiteDBParameter("@JuryOfficialID", AppConfigurationContext.Tkd.Competition.General.JuryOfficials.FirstOrDefault(fod => fod.FunctionCode == Functions.AWARD_RECORDER).RoundID),
																			new SQLiteDBParameter("@EventID", AppConfigurationContext.Tkd.Competition.General.Organization.CountryCode),
																			new SQLiteDBParameter("@Status", AppConfigurationContext.Tkd.Competition.General.Organization.FederationName),
																			new SQLiteDBParameter("@FunctionCode", Functions.AWARD_RECORDER),
																			new SQLiteDBParameter("@FunctionID", AppConfigurationContext.Tkd.Competition.ProtocolsForms.ProtocolForm.FontName),
																			new SQLiteDBParameter("@ReportType", AppConfigurationContext.Tkd.Competition.General.Recorders.ReportType),
																			new SQLiteDBParameter("@Country", AppConfigurationContext.Tkd.Competition.General.Recorders.Country),
																			new SQLiteDBParameter("@ReportDate", AppConfigurationContext.Tkd.Competition.General.Recorders.ReportDate));

				transaction.ExecuteNonQuery(@"INSERT INTO tblOfficials (JuryOfficialID, EventID, Status, FunctionCode, FunctionID, ReportType, Country, ReportDate) 
																							  VALUES (@JuryOfficialID, @EventID, @Status, @FunctionCode, @FunctionID, @ReportType, @Country, @ReportDate)",
					new SQLiteDBParameter("@JuryOfficialID", AppConfigurationContext.Tkd.Competition.General.JuryOfficials.FirstOrDefault(PreJury => PreJury.FunctionCode == Functions.PRE_JURY).RoundID),
					new SQLiteDBParameter("@EventID", AppConfigurationContext.Tkd.Competition.General.Organization.CountryCode),
					new SQLiteDBParameter("@Status", AppConfigurationContext.Tkd.Competition.General.Organization.FederationName),
					new SQLiteDBParameter("@FunctionCode", Functions.PRE_JURY),
					new SQLiteDBParameter("@FunctionID", AppConfigurationContext.Tkd.Competition.ProtocolsForms.ProtocolForm.FontName),
					new SQLiteDBParameter("@ReportType", AppConfigurationContext.Tkd.Competition.General.Recorders.ReportType),
					new SQLiteDBParameter("@Country", AppConfigurationContext.Tkd.Competition.General.Recorders.Country),
					new SQLiteDBParameter("@ReportDate", AppConfigurationContext.Tkd.Competition.General.Recorders.ReportDate));

				transaction.ExecuteNonQuery(@"INSERT INTO tblOfficials (JuryOfficialID, EventID, Status, FunctionCode, FunctionID, ReportType, Country, ReportDate)  
																			  VALUES (@JuryOfficialID, @EventID, @Status, @FunctionCode, @FunctionID, @ReportType, @Country, @ReportDate)",
					new SQLiteDBParameter("@JuryOfficialID", AppConfigurationContext.Tkd.Competition.General.JuryOfficials.FirstOrDefault(T1 => T1.FunctionCode == Functions.TIME_KEEPER_1).RoundID),
					new SQLiteDBParameter("@EventID", AppConfigurationContext.Tkd.Competition.General.Organization.CountryCode),
					new SQLiteDBParameter("@Status", AppConfigurationContext.Tkd.Competition.General.Organization.FederationName),
					new SQLiteDBParameter("@FunctionCode", Functions.TIME_KEEPER_1),
					new SQLiteDBParameter("@FunctionID", AppConfigurationContext.Tkd.Competition.ProtocolsForms.ProtocolForm.FontName),
					new SQLiteDBParameter("@ReportType", AppConfigurationContext.Tkd.Competition.General.Recorders.ReportType),
					new SQLiteDBParameter("@Country", AppConfigurationContext.Tkd.Competition.General.Recorders.Country),
					new SQLiteDBParameter("@ReportDate", AppConfigurationContext.Tkd.Competition.General.Recorders.ReportDate));

				transaction.ExecuteNonQuery(@"INSERT INTO tblOfficials (JuryOfficialID, EventID, Status, FunctionCode, FunctionID, ReportType, Country, ReportDate) 
																							  VALUES (@JuryOfficialID, @EventID, @Status, @FunctionCode, @FunctionID, @ReportType, @Country, @ReportDate)",
					new SQLiteDBParameter("@JuryOfficialID", AppConfigurationContext.Tkd.Competition.General.JuryOfficials.FirstOrDefault(fod => fod.FunctionCode == Functions.TIME_KEEPER_2).RoundID),
					new SQLiteDBParameter("@EventID", AppConfigurationContext.Tkd.Competition.General.Organization.CountryCode),
					new SQLiteDBParameter("@Status", AppConfigurationContext.Tkd.Competition.General.Organization.FederationName),
					new SQLiteDBParameter("@FunctionCode", Functions.TIME_KEEPER_2),
					new SQLiteDBParameter("@FunctionID", AppConfigurationContext.Tkd.Competition.ProtocolsForms.ProtocolForm.FontName),
					new SQLiteDBParameter("@ReportType", AppConfigurationContext.Tkd.Competition.General.Recorders.ReportType),
					new SQLiteDBParameter("@Country", AppConfigurationContext.Tkd.Competition.General.Recorders.Country),
					new SQLiteDBParameter("@ReportDate", AppConfigurationContext.Tkd.Competition.General.Recorders.ReportDate));

				transaction.ExecuteNonQuery(@"INSERT INTO tblOfficials (JuryOfficialID, EventID, Status, FunctionCode, FunctionID, ReportType, Country, ReportDate) 
																			  VALUES (@JuryOfficialID, @EventID, @Status, @FunctionCode, @FunctionID, @ReportType, @Country, @ReportDate)",
					new SQLiteDBParameter("@JuryOfficialID", AppConfigurationContext.Tkd.Competition.General.JuryOfficials.FirstOrDefault(fod => fod.FunctionCode == Functions.TIME_KEEPER_3).RoundID),
					new SQLiteDBParameter("@EventID", AppConfigurationContext.Tkd.Competition.General.Organization.CountryCode),
					new SQLiteDBParameter("@Status", AppConfigurationContext.Tkd.Competition.General.Organization.FederationName),
					new SQLiteDBParameter("@FunctionCode", Functions.TIME_KEEPER_3),
					new SQLiteDBParameter("@FunctionID", AppConfigurationContext.Tkd.Competition.ProtocolsForms.ProtocolForm.FontName),
					new SQLiteDBParameter("@ReportType", AppConfigurationContext.Tkd.Competition.General.Recorders.ReportType),
					new SQLiteDBParameter("@Country", AppConfigurationContext.Tkd.Competition.General.Recorders.Country),
					new SQLiteDBParameter("@ReportDate", AppConfigurationContext.Tkd.Competition.General.Recorders.ReportDate));

				#endregion

				#endregion

				#endregion

					document.FilePath = FilePath(document);
					document.Load(transaction);
					SessionService.Session.AddOpenedCompetitionFilePath((String)document.FilePath);
					DockManagerViewModel.OpenedFiles.Add(new DocumentViewModel() { Document = new DocumentViewModel.DocumentObject() { Title = document.Title, Contents = document } });
					DockManagerViewModel.ActiveDocument = new DocumentViewModel() { Document = new DocumentViewModel.DocumentObject() { Title = document.Title, Contents = document } };

					viewModel.Close();
			};

			setup(viewModel);
			viewModel.Open();
		}

		private string FilePath(ICompetitionDocumentContent d)
		{
			return DockManagerViewModel.OpenedFiles.Any(oo => oo.Document.Contents is ICompetitionDocumentContent && (oo.Document.Contents as ICompetitionDocumentContent).EventID == d.EventID)
				? AppConfigurationContext.Configuration.CompetitionsFullFileName(String.Format("{0}_Copy", d.EventID))
				: AppConfigurationContext.Configuration.CompetitionsFullFileName(d.EventID);
		}

		private void Exit()
		{
			EnvironmentService.Shutdown();
		}

		private void Feedback()
		{
			FeedbackService.CreateScreenshot();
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
		}

		private void NewCompetition()
		{
			CreateNewFile(setup: NewViewModel =>
			{
				NewViewModel.IsCompetitionCreated = true;
				NewViewModel.IsParticipantsCreated = true;
				NewViewModel.IsCompetitionSchedulerCreated = true;
			});
		}

		private void NewFile()
		{
			var viewModel = new CompetitionsViewModel(SessionService.Session.UserID);
			//  OnChanged
			viewModel.SelectedItemChanged += (sender, e) =>
				{
					viewModel.EventID = ((Events)e.NewValue).EventID;
					viewModel.EventName = ((Events)e.NewValue).EventName;

					viewModel.IsCompetitionCreated = true;
					viewModel.IsParticipantsCreated = true;
					viewModel.IsCompetitionSchedulerCreated = true;
				};
			//  Click
			viewModel.CompetitionCreated += document =>
			{
				var transaction = new SQLiteDBTransaction();

				transaction.ExecuteNonQuery(@"INSERT INTO tblOptions (CountryName, FederationName, CountryCode, FontName, FontSize) 
																				VALUES (@CountryName, @FederationName, @CountryCode, @FontName, @FontSize)",
																				new SQLiteDBParameter("@CountryName", AppConfigurationContext.Tkd.Competition.General.Organization.CountryName),
																				new SQLiteDBParameter("@FederationName", AppConfigurationContext.Tkd.Competition.General.Organization.FederationName),
																				new SQLiteDBParameter("@CountryCode", AppConfigurationContext.Tkd.Competition.General.Organization.CountryCode),
																				new SQLiteDBParameter("@FontName", AppConfigurationContext.Tkd.Competition.ProtocolsForms.ProtocolForm.FontName),
																				new SQLiteDBParameter("@FontSize", AppConfigurationContext.Tkd.Competition.ProtocolsForms.ProtocolForm.FontSize));

				document.FilePath = FilePath(document);
				document.Load(transaction);
				SessionService.Session.AddOpenedCompetitionFilePath((String)document.FilePath);
				DockManagerViewModel.OpenedFiles.Add(new DocumentViewModel() { Document = new DocumentViewModel.DocumentObject() { Title = document.Title, Contents = document } });
				DockManagerViewModel.ActiveDocument = new DocumentViewModel() { Document = new DocumentViewModel.DocumentObject() { Title = document.Title, Contents = document } };

				viewModel.Close();
			};

			viewModel.Open();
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
			var transaction = new SQLiteDBTransaction();

			var d = new CompetitionDocumentContent() { FilePath = filePath };
			d.Load(transaction);
			SessionService.Session.AddOpenedCompetitionFilePath(filePath);

			DockManagerViewModel.OpenedFiles.Add(new DocumentViewModel() { Document = new DocumentViewModel.DocumentObject() { Title = d.Title, Contents = d } });
			DockManagerViewModel.ActiveDocument = new DocumentViewModel() { Document = new DocumentViewModel.DocumentObject() { Title = d.Title, Contents = d } };
		}

		/// <summary>
		///   Shows the options page.
		/// </summary>
		private void Options()
		{
			UserWindow.CreateOptionsWindow().ShowDialog();
		}

		/// <summary>
		///   Attempts to save the active document.
		/// </summary>
		private void SaveFile()
		{
			if (DockManagerViewModel.ActiveDocument.Contents is ICompetitionDocumentContent)
				DockManagerViewModel.ActiveDocument.Save(DockManagerViewModel.ActiveDocument.Title);

			if (DockManagerViewModel.ActiveDocument.Contents is IStreamDocumentContent)
				DockManagerViewModel.ActiveDocument.Save(DockManagerViewModel.ActiveDocument.Title);
		}

		private void SaveFileAs()
		{
			if (DockManagerViewModel.ActiveDocument.Contents is ICompetitionDocumentContent)
				DockManagerViewModel.ActiveDocument.SaveAs((DockManagerViewModel.ActiveDocument.Title));

			if (DockManagerViewModel.ActiveDocument.Contents is IStreamDocumentContent)
				DockManagerViewModel.ActiveDocument.SaveAs((DockManagerViewModel.ActiveDocument.Title));
		}

		private void SaveOpenedFiles()
		{
			foreach (var file in DockManagerViewModel.OpenedFiles.Where(x => x.IsModified))
				file.Save(file.GetName(file.Title));
		}

		private void UpdateTitle()
		{
			Title = DockManagerViewModel.ActiveDocument.GetTitle();
		}

		private void SelectLanguage(IMenuItem item)
		{
			if (item != null)
			{
				item.IsChecked = true;
				EnvironmentService.ChangeLanguage(item.Name);

				foreach (var item1 in Languages.Where(x => x != item))
				{
					item1.IsChecked = false;
					item1.DoWithParent(delegate (ObservableCollection<IMenuItem> parent)
					{
						parent.Remove(item1);
					});
				}
			}
		}

		private void UpdateLanguages()
		{
		}

		#endregion

		#endregion
	}
}
