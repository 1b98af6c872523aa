/*
 * Runs the main window view model through its commands as a user would. A message box, file
 * dialogs and named window services that the test controls answer it, and a local web server's
 * address is written into the settings. Each test builds a fresh MainWindowViewModel through Main
 * and sets the answer a dialog will return before it executes the command that asks for it. It
 * then checks the active document, the files on disk, the database inside a document, or the
 * persisted settings. The static constructor fills the default container once, so the session, web
 * and activity services are shared by all tests, while each test instance gets its own folder and
 * server.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using GaldeDex.Data;
using GaldeDex.Data.Model;
using GaldeDex.DataObjects;
using GaldeDex.Model;
using GaldeDex.MVVM;
using GaldeDex.Properties;
using GaldeDex.Services;
using GaldeDex.Stubs;
using GaldeDex.ViewModel;
using Xunit;
using Get = GaldeDex.DataObjects.Json.Get;

namespace GaldeDex.Tests
{
    /// <summary>
    /// The shell as the start joins it: MainWindowViewModel with its DockManagerViewModel and the
    /// program's services, the views' named services answered by the test.
    /// </summary>
    [Collection("Settings")]
    public class ShellTests : IDisposable
    {
        /// <summary>
        /// Answers every message box the view model shows with the same preset result and counts
        /// the calls, so a test can choose Cancel or No and then check how many questions were
        /// asked.
        /// </summary>
        class MessageBox : IMessageBoxService
        {
            /// <summary>
            /// No is the answer unless a test sets another one before running the command that
            /// asks.
            /// </summary>
            public MessageResult Answer = MessageResult.No;
            public int Asked;

            public MessageResult Show(string messageBoxText, string caption, MessageButton button, MessageIcon icon, MessageResult defaultResult)
            {
                Asked++;
                return Answer;
            }
        }

        /// <summary>
        /// Records the view model a window service was asked to show instead of opening a window,
        /// and tests cast Shown to the expected dialog view model and drive its commands directly.
        /// It sets ParentViewModel first, as a shown dialog gets its parent, and the cast is
        /// unconditional, so a view model without ISupportParentViewModel throws
        /// InvalidCastException here.
        /// </summary>
        class Dialog : IWindowService
        {
            /// <summary>
            /// Holds only the latest view model, so a second Show of the same dialog replaces the
            /// first, which the sign-in test relies on when it reads the dialog twice.
            /// </summary>
            public object Shown;

            public void Show(object viewModel, object parameter, object parentViewModel)
            {
                ((ISupportParentViewModel)viewModel).ParentViewModel = parentViewModel;
                Shown = viewModel;
            }
        }

        /// <summary>
        /// Supplies the value the session dialog's LoginCommand receives as its parameter, turning
        /// Text into a SecureString through ServicesTests.Secure on each call. The sign-in test
        /// passes an empty Text for the refused try and the default one for the accepted try.
        /// </summary>
        class Password : IHavePassword
        {
            public string Text = "secret";

            public SecureString GetPassword() => ServicesTests.Secure(Text);
        }

        /// <summary>
        /// The services App.RegisterServices registers at the start (App itself is a WPF type).
        /// </summary>
        static ShellTests()
        {
            // The same SessionService instance is registered and also handed to WebService and
            // FeedbackService, so all three work against one session object.
            var sessionService = new SessionService();
            // An empty argument array builds the environment as for a start with no command-line
            // arguments.
            var environment = new EnvironmentService(new string[0]);
            ServiceContainer.Default.RegisterService(EnvironmentService.ServiceName, environment);
            ServiceContainer.Default.RegisterService(LogService.ServiceName, new LogService());
            ServiceContainer.Default.RegisterService(SessionService.ServiceName, sessionService);
            ServiceContainer.Default.RegisterService(WebService.ServiceName, new WebService(sessionService));
            // FeedbackService and ActivityService are registered without a key and are found by
            // type.
            ServiceContainer.Default.RegisterService(new FeedbackService(sessionService));
            ServiceContainer.Default.RegisterService(ImportService.ServiceName, new ImportService());
            ServiceContainer.Default.RegisterService(new ActivityService());
        }

        /// <summary>
        /// The constructor writes this server's Url into the Host and WebSite settings, so the web
        /// calls the shell makes during a test go to it.
        /// </summary>
        readonly WebServer server = new WebServer(0);
        /// <summary>
        /// A new folder per test instance keeps the competition files and databases of different
        /// tests apart.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "GaldeDexTests", Guid.NewGuid().ToString("N"));
        readonly MessageBox messageBox = new MessageBox();
        readonly OpenDialog openDialog = new OpenDialog();
        readonly SaveDialog saveDialog = new SaveDialog();
        /// <summary>
        /// One recording Dialog per window service name the shell asks for. Main registers each
        /// under its key, and tests read dialogs[name].Shown after the command that opens that
        /// dialog.
        /// </summary>
        readonly Dictionary<string, Dialog> dialogs = new[] { "aboutDialog", "optionsDialog", "feedbackDialog", "sessionDialog", "competitionsDialog", "activitiesDialog" }.ToDictionary(n => n, n => new Dialog());

        /// <summary>
        /// Settings.Default is process-wide, which is why the class sits in the Settings
        /// collection, whose tests xUnit does not run in parallel. These lines reset the host, the
        /// session and the remembered files before each test, so assertions on OpenedFiles and
        /// Session do not see what an earlier test left.
        /// </summary>
        public ShellTests()
        {
            Directory.CreateDirectory(folder);
            Settings.Default["Host"] = server.Url;
            Settings.Default["WebSite"] = server.Url;
            Settings.Default.Session = string.Empty;
            Settings.Default.OpenedFiles = new StringCollection();
        }

        public void Dispose()
        {
            server.Dispose();
        }

        /// <summary>
        /// The main window's view model with the services its view declares.
        /// </summary>
        MainWindowViewModel Main()
        {
            // The dock manager is set before any command runs, because the file commands and
            // Active reach documents through it.
            var main = new MainWindowViewModel() { DockManagerViewModel = new DockManagerViewModel() };
            var services = ((ISupportServices)main).ServiceContainer;
            // The names must match the ones the commands look up, or a command gets no test object
            // for that service.
            services.RegisterService("MessageBoxService", messageBox);
            services.RegisterService(Constants.OPEN_COMPETITION_DIALOG_SERVICE_NAME, openDialog);
            services.RegisterService("SaveFileDialogService", saveDialog);
            foreach (var dialog in dialogs)
                services.RegisterService(dialog.Key, dialog.Value);
            return main;
        }

        /// <summary>
        /// A fresh zip path in the test folder on each call, so a save never lands on an earlier
        /// file unless a test passes that path on purpose.
        /// </summary>
        string NewPath() => Path.Combine(folder, Guid.NewGuid().ToString("N") + ".zip");

        /// <summary>
        /// Returns null when no document is active, and throws InvalidCastException if the active
        /// document is of another type.
        /// </summary>
        static DocumentViewModel Active(MainWindowViewModel main) => (DocumentViewModel)main.DockManagerViewModel.ActiveDocument;

        /// <summary>
        /// Opens a separate connection to the document's database for one scalar query, binding
        /// values in order to the ? placeholders, as the team query does with an activity id. The
        /// connection is disposed before returning. System.Data.SQLite returns integers as long,
        /// hence the 0L and 2L literals in the assertions.
        /// </summary>
        static object Column(DocumentViewModel document, string sql, params object[] values)
        {
            using (var db = document.DB.OpenConnection())
                return db.SelectScalar(sql, values);
        }

        /// <summary>
        /// A competition file made and saved through the shell; the document is closed again.
        /// </summary>
        string SavedCompetition(string name)
        {
            // Uses its own main view model, so the returned file is closed and is not among the
            // documents of the test that calls it.
            var main = Main();
            main.NewCompetitionCommand.Execute(null);
            Active(main).Competition.Name = name;
            saveDialog.Answer = NewPath();
            main.SaveFileCommand.Execute(null);
            main.CloseFileCommand.Execute(null);
            return saveDialog.Answer;
        }

        [Fact]
        public void BlankCompetitionIsCreatedSavedClosedAndOpenedAgainWithItsData()
        {
            var main = Main();

            // NewCompetitionCommand opens a document and makes it active, and it must be the only
            // opened file.
            main.NewCompetitionCommand.Execute(null);
            var document = Active(main);
            Assert.Same(document, main.DockManagerViewModel.OpenedFiles.Single());
            document.Competition.Name = "City Cup";
            // Changing the name alone marks the document modified, which is what enables
            // SaveFileCommand.
            Assert.True(document.IsModified);
            Assert.True(main.SaveFileCommand.CanExecute(null));

            saveDialog.Answer = NewPath();
            main.SaveFileCommand.Execute(null);
            Assert.True(File.Exists(saveDialog.Answer));
            Assert.False(document.IsModified);

            main.CloseFileCommand.Execute(null);
            Assert.Empty(main.DockManagerViewModel.OpenedFiles);
            Assert.Null(main.DockManagerViewModel.ActiveDocument);

            // Reopening the saved file gives a new view model whose name, path and title are read
            // back from the file.
            openDialog.Answer = saveDialog.Answer;
            main.OpenFileCommand.Execute(null);
            var reopened = Active(main);
            Assert.NotSame(document, reopened);
            Assert.Equal("City Cup", reopened.Competition.Name);
            Assert.Equal(saveDialog.Answer, reopened.GetFilePath());
            Assert.StartsWith(Path.GetFileNameWithoutExtension(saveDialog.Answer), (string)reopened.Title);
            // The opened file is remembered in the settings, and closing it removes it again.
            Assert.Equal(saveDialog.Answer, Settings.Default.OpenedFiles.Cast<string>().Single());

            main.CloseFileCommand.Execute(null);
            Assert.Empty(Settings.Default.OpenedFiles);
        }

        [Fact]
        public void NewCompetitionGetsTheTickedActivitiesWhichOpenAgainWithItsFile()
        {
            var main = Main();
            main.NewCompetitionCommand.Execute(null);
            // NewCompetitionCommand shows the activities picker, and the test ticks three
            // activities and confirms them with SelectCommand.
            var picker = (ActivitiesViewModel)dialogs["activitiesDialog"].Shown;
            // The picker lists exactly the programs from the settings, in their order.
            Assert.Equal(Settings.Default.Programs.Cast<string>(), picker.Activities.Select(a => a.Name));
            foreach (var item in picker.Activities.Where(a => a.Name == "taekwondo.hyeong" || a.Name == "taekwondo.kerugi" || a.Name == "taekwondo.team.kerugi"))
                item.IsSelected = true;
            picker.SelectCommand.Execute(null);
            var document = Active(main);
            // The document holds the activities as kerugi, hyeong, team kerugi. Kerugi gets the
            // fight view model and hyeong the attempt one.
            Assert.Equal(new[] { "taekwondo.kerugi", "taekwondo.hyeong", "taekwondo.team.kerugi" }, document.Activities.Select(a => a.Activity.Name));
            Assert.IsType<Activities.ViewModel.FightActivityViewModel>(document.Activities[0]);
            Assert.IsType<Activities.ViewModel.AttemptActivityViewModel>(document.Activities[1]);
            saveDialog.Answer = NewPath();
            main.SaveFileAsCommand.Execute(null);
            main.CloseFileCommand.Execute(null);

            openDialog.Answer = saveDialog.Answer;
            main.OpenFileCommand.Execute(null);
            var reopened = Active(main);
            Assert.Equal(new[] { "taekwondo.kerugi", "taekwondo.hyeong", "taekwondo.team.kerugi" }, reopened.Activities.Select(a => a.Activity.Name));
            // After reopening, only the team activity has IsTeam set, and the first activity is
            // the current one.
            Assert.Equal(new[] { false, false, true }, reopened.Activities.Select(a => a.Activity.IsTeam));
            Assert.Same(reopened.Activities[0], reopened.CurrentActivity);

            // Records the property names the document raises, to prove that setting
            // CurrentActivity notifies.
            var changed = new List<string>();
            reopened.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            reopened.CurrentActivity = reopened.Activities[1];

            Assert.Same(reopened.Activities[1], reopened.CurrentActivity);
            Assert.Contains("CurrentActivity", changed);
            // Hyeong is moved to the front and SaveToDataBase is called directly, so its orderby
            // in the Activity table becomes 0.
            reopened.Activities.Move(1, 0);
            reopened.SaveToDataBase();
            Assert.Equal(0L, Column(reopened, "SELECT [orderby] FROM [Activity] WHERE [name] = 'taekwondo.hyeong'"));
            main.CloseFileCommand.Execute(null);
        }

        /// <summary>
        /// A sportsman imported into kerugi and the team fight is one row: an edit on either
        /// activity's teams page enables File → Save, which writes it and leaves both activities
        /// holding it, so later edits in the other and a team's name edited alone lose none.
        /// </summary>
        [Fact]
        public void ActivityEditIsSavedFromTheFileMenuOverTheSameSportsmanInAnotherActivity()
        {
            var main = Main();
            main.NewCompetitionCommand.Execute(null);
            var picker = (ActivitiesViewModel)dialogs["activitiesDialog"].Shown;
            foreach (var item in picker.Activities.Where(a => a.Name == "taekwondo.kerugi" || a.Name == "taekwondo.team.kerugi"))
                item.IsSelected = true;
            picker.SelectCommand.Execute(null);
            var document = Active(main);
            // A request file holding one male sportsman who turns eight today, built in the test
            // folder.
            var requests = ActivityBaseImportTests.Requests(folder, "requests.rqe", ActivityBaseImportTests.Request("1", "Егоров", "MALE", DateTime.Today.AddYears(-8)));
            // One recording dialog serves editSportsmanDialog for both activities, and Edit sets
            // its OnShow before each command.
            var editSportsman = new GaldeDex.Tests.Dialog();
            foreach (var activity in document.Activities.Cast<Activities.Generic.ViewModel.ActivityViewModel>())
            {
                var services = ((ISupportServices)activity).ServiceContainer;
                services.RegisterService("MessageBoxService", new ActivityBaseTests.Answers());
                services.RegisterService("ImportFileDialogService", openDialog);
                services.RegisterService("editSportsmanDialog", editSportsman);
                // Each activity loads the kerugi disciplines through its reference-data command
                // and then imports the requests. openDialog is re-aimed before each command
                // because both read the same file dialog service.
                openDialog.Answer = ActivityBaseImportTests.KerugiDisciplines(folder);
                ActivityBaseImportTests.ReferenceData(activity).Execute(null);
                openDialog.Answer = requests;
                activity.ImportFileCommand.Execute(null);
            }
            saveDialog.Answer = NewPath();
            // One save writes both imports, after which nothing is modified and SaveFileCommand is
            // disabled.
            main.SaveFileCommand.Execute(null);
            Assert.False(main.SaveFileCommand.CanExecute(null));

            var kerugi = (Activities.ViewModel.FightActivityViewModel)document.Activities[0];
            var teamKerugi = (Activities.ViewModel.FightTeamActivityViewModel)document.Activities[1];
            // Opens the edit dialog for the only sportsman of the activity's only team, applies
            // the change inside OnShow, and checks that the title gains an asterisk and that File
            // → Save is enabled before it saves. Single throws if the activity holds other than
            // one team or one sportsman.
            void Edit(Activities.Generic.ViewModel.FightActivityViewModelBase<DataObjects.Model.TeamAttributeModel, DataObjects.Model.SportsmanAttributeModel> activity, Action<DataObjects.Model.ISportsmanModel> edit)
            {
                editSportsman.OnShow = shown =>
                {
                    var dialog = (Activities.FightTeam.ViewModel.EditSportsmanViewModel)shown;
                    edit(dialog.Sportsman);
                    dialog.ApplyCommand.Execute(null);
                };
                ((Activities.FightTeam.ViewModel.TeamsViewModel)activity.TeamsViewModel).EditSportsmanCommand.Execute(activity.Teams.Single().Sportsmans.Single());
                Assert.EndsWith("*", (string)activity.Title);
                Assert.True(main.SaveFileCommand.CanExecute(null));
                main.SaveFileCommand.Execute(null);
            }
            // The first name is edited in kerugi and saved. The refresh of kerugi that follows
            // must not mark the document modified again.
            Edit(kerugi, s => s.Firstname = "Гордей");
            kerugi.RefreshCommand.Execute(null);
            Assert.False(main.SaveFileCommand.CanExecute(null));
            // The surname is edited over the same row in team kerugi, so the saved row must keep
            // both the first name from kerugi and this surname.
            Edit(teamKerugi, s => s.Surname = "Ильич");
            // only the team's name edited in team kerugi writes none of its sportsmen over kerugi's edit
            var editTeam = new GaldeDex.Tests.Dialog { OnShow = shown => { var dialog = (Activities.FightTeam.ViewModel.EditTeamViewModel)shown; dialog.Team.Name = "Тигры"; dialog.ApplyCommand.Execute(null); } };
            ((ISupportServices)teamKerugi).ServiceContainer.RegisterService("editTeamDialog", editTeam);
            ((Activities.FightTeam.ViewModel.TeamsViewModel)teamKerugi.TeamsViewModel).EditTeamCommand.Execute(teamKerugi.Teams.Single());
            // The club is edited last in kerugi and saved after the team-name edit, so the row
            // must hold all three edits.
            Edit(kerugi, s => s.Club = "Олимп");
            main.CloseFileCommand.Execute(null);

            openDialog.Answer = saveDialog.Answer;
            main.OpenFileCommand.Execute(null);
            Assert.False(main.SaveFileCommand.CanExecute(null));
            // COALESCE turns a missing value into '-', so a lost edit shows as a dash in the
            // joined text rather than making the whole result null.
            Assert.Equal("Гордей Ильич Олимп", Column(Active(main), "SELECT COALESCE([firstname], '-') || ' ' || COALESCE([surname], '-') || ' ' || COALESCE([club], '-') FROM [Sportsman]"));
            // Reads the team name through team_activity for team kerugi's activity id, proving
            // that the name edit made alone was saved.
            Assert.Equal("Тигры", Column(Active(main), "SELECT t.[name] FROM [Team] t INNER JOIN [team_activity] ta ON ta.[team_id] = t.[id] WHERE ta.[activity_id] = ?", teamKerugi.Activity.Id));
        }

        [Fact]
        public void SaveAsWritesASecondFileWithTheDocumentsData()
        {
            var main = Main();
            main.NewCompetitionCommand.Execute(null);
            Active(main).Competition.Name = "Spring Cup";
            saveDialog.Answer = NewPath();
            // The first Save As writes a new file. The second writes another and moves the
            // document's path to it, while the first stays on disk.
            main.SaveFileAsCommand.Execute(null);
            var first = saveDialog.Answer;

            saveDialog.Answer = NewPath();
            main.SaveFileAsCommand.Execute(null);

            Assert.True(File.Exists(first));
            Assert.True(File.Exists(saveDialog.Answer));
            Assert.Equal(saveDialog.Answer, Active(main).GetFilePath());
            main.CloseFileCommand.Execute(null);
            openDialog.Answer = saveDialog.Answer;
            main.OpenFileCommand.Execute(null);
            Assert.Equal("Spring Cup", Active(main).Competition.Name);

            // a save over the first file that fails leaves that file as it was
            var kept = File.ReadAllBytes(first);
            // Dropping the Meta table makes the next save throw. Save As then aims at the first
            // file, whose bytes must be the same as those read before.
            Active(main).DB.Query("DROP TABLE [Meta]");
            saveDialog.Answer = first;
            Assert.ThrowsAny<Exception>(() => main.SaveFileAsCommand.Execute(null));
            Assert.Equal(kept, File.ReadAllBytes(first));
        }

        [Fact]
        public void ModifiedDocumentAsksBeforeItClosesAndCancelKeepsItOpen()
        {
            var main = Main();
            main.NewCompetitionCommand.Execute(null);
            var document = Active(main);
            document.Competition.Name = "Unsaved";
            // CloseFileCommand is disabled while the document has unsaved changes, so closing has
            // to go through the question.
            Assert.False(main.CloseFileCommand.CanExecute(null));

            // The window closes: the save dialog is cancelled, then the question is cancelled too.
            messageBox.Answer = MessageResult.Cancel;
            // Setting Cancel on the CancelEventArgs is how the closing handler keeps the window
            // open. After one question the flag is set and the document is still active.
            var closing = new CancelEventArgs();
            main.ClosingCommand.Execute(closing);
            Assert.True(closing.Cancel);
            Assert.Equal(1, messageBox.Asked);
            Assert.Same(document, main.DockManagerViewModel.ActiveDocument);

            messageBox.Answer = MessageResult.No;
            // Closing through the dock manager asks again, and No closes the document, leaving no
            // opened files.
            main.DockManagerViewModel.Close(document);
            Assert.Equal(2, messageBox.Asked);
            Assert.Empty(main.DockManagerViewModel.OpenedFiles);
        }

        [Fact]
        public void ExitSavesAndRemembersTheOpenedFilesAndLogsOut()
        {
            // A file saved and closed beforehand is opened next to a new unsaved competition, so
            // at exit one document has a path and one does not.
            var path = SavedCompetition("Winter Cup");
            var main = Main();
            main.NewCompetitionCommand.Execute(null);
            Active(main).Competition.Name = "Spring Cup";
            openDialog.Answer = path;
            main.OpenFileCommand.Execute(null);
            Active(main).Competition.Location = "Riga";
            // A non-empty session in the settings lets the test see that ClosedCommand clears it.
            Settings.Default.Session = "{}";

            // At exit the new competition is written to the path the save dialog gives.
            saveDialog.Answer = NewPath();
            var closing = new CancelEventArgs();
            main.ClosingCommand.Execute(closing);
            main.ClosedCommand.Execute(EventArgs.Empty);

            Assert.False(closing.Cancel);
            Assert.True(File.Exists(saveDialog.Answer));
            Assert.Empty(main.DockManagerViewModel.OpenedFiles);
            // Only the file that existed before is remembered. A fresh view model's LoadedCommand
            // reopens it and finds the location edited before exit, so closing also saved that
            // edit.
            Assert.Equal(path, Settings.Default.OpenedFiles.Cast<string>().Single());
            Assert.Equal(string.Empty, Settings.Default.Session);
            // ClosedCommand logged the shared session out, leaving neither a login nor an email.
            Assert.False(GetServiceOf<ISessionService>().IsLogined);
            Assert.Null(GetServiceOf<ISessionService>().Email);
            var next = Main();
            next.LoadedCommand.Execute(null);
            Assert.Equal("Riga", Active(next).Competition.Location);
        }

        /// <summary>
        /// Reads from the default container the static constructor filled, not from a view model's
        /// own container.
        /// </summary>
        static T GetServiceOf<T>() where T : class => ServiceContainer.Default.GetService<T>();

        /// <summary>
        /// Polls every 50 ms for at most 100 rounds, about 5000 ms, and returns without failing if
        /// the condition never holds, leaving the assertions that follow to report it.
        /// </summary>
        static async Task Until(Func<bool> condition)
        {
            for (var i = 0; i < 100 && !condition(); i++)
                await Task.Delay(50);
        }

        [Fact]
        public async Task RefusedSignInShowsItsErrorAndASecondTryOpensTheSession()
        {
            var main = Main();
            // The session is shared with other tests through the default container, so it is
            // logged out first.
            GetServiceOf<ISessionService>().Logout();

            main.LoginCommand.Execute(null);
            var refused = (SessionViewModel)dialogs["sessionDialog"].Shown;
            refused.Email = "judge@club.example";
            // An empty password is refused. The wait ends when the session service stops running,
            // and an error text remains.
            refused.LoginCommand.Execute(new Password { Text = string.Empty });
            await Until(() => !refused.SessionService.IsRunning);
            Assert.False(refused.SessionService.IsLogined);
            Assert.False(string.IsNullOrEmpty(refused.SessionService.Error));
            // While that error stands, LoginCommand stays disabled even for a non-empty password.
            Assert.False(refused.LoginCommand.CanExecute(new Password()));

            // The view runs LoadedCommand each time the dialog is shown.
            main.LoginCommand.Execute(null);
            var login = (SessionViewModel)dialogs["sessionDialog"].Shown;
            // LoadedCommand of the second dialog fills in the email typed in the first try.
            login.LoadedCommand.Execute(EventArgs.Empty);
            Assert.Equal("judge@club.example", login.Email);
            login.LoginCommand.Execute(new Password());

            await Until(() => login.SessionService.IsLogined);
            Assert.True(login.SessionService.IsLogined);
            Assert.Equal("judge@club.example", login.SessionService.Session.User);
            Assert.False(string.IsNullOrEmpty(Settings.Default.Session));
            // A new SessionService reports the same email, which together with the non-empty
            // Session setting shows the login was persisted.
            Assert.Equal("judge@club.example", new SessionService().Email);
        }

        [Fact]
        public async Task UpdateIsFoundAndInstalledFromTheMenu()
        {
            var main = Main();
            var updateDir = Path.Combine(folder, "Update");
            ((ISupportServices)main).ServiceContainer.RegisterService(new UpdateService(new EnvironmentService(new string[0]) { UpdateDir = updateDir }));
            // The server offers a version and a setup file. CheckForUpdatesCommand finishes in the
            // background, hence the wait on IsUpdateAvailable.
            server.Version = "99.2";
            server.Setup = new byte[] { 77, 90, 3 };

            main.CheckForUpdatesCommand.Execute(null);
            await Until(() => main.UpdateService.IsUpdateAvailable);
            Assert.True(main.InstallNewVersionCommand.CanExecute(null));
            main.InstallNewVersionCommand.Execute(null);

            Assert.Equal("99.2", main.UpdateService.OnlineVersion);
            // The installer bytes must reach the update folder unchanged under the name
            // GaldeDexSetup.exe, and the loading text must end with the offered version.
            Assert.Equal(server.Setup, File.ReadAllBytes(Path.Combine(updateDir, "GaldeDexSetup.exe")));
            Assert.EndsWith("99.2", main.LoadingText);
        }

        [Fact]
        public void CompetitionPickedFromTheWebListBecomesANewDocumentWithItsLevel()
        {
            // The site holds the competition with its level.
            Request.POST(server.Url + "api/competitions", @"{""name"":""Open Cup"",""location"":""Tallinn"",""competitiontype"":2}".GetBytes(), null, WebService.UserAgent, true, out var answer);
            // The server's answer to the POST is the new competition's id, which is used to pick
            // it in the list.
            var id = long.Parse(answer);
            var main = Main();

            main.NewFileCommand.Execute(null);
            var list = (CompetitionsViewModel)dialogs["competitionsDialog"].Shown;
            // The collection is taken before ContentRenderedCommand runs and searched after it, so
            // the test relies on the command filling that same collection.
            var shown = list.Competitions;
            list.ContentRenderedCommand.Execute(EventArgs.Empty);
            list.ActiveCompetition = shown.Single(c => c.Id == id);
            list.SelectCommand.Execute(null);

            var document = Active(main);
            Assert.Equal("Open Cup", document.Competition.Name);
            Assert.Equal(id, document.Competition.ExtId);
            // The posted competitiontype of 2 comes back as CompetitionType.Regional and is stored
            // as type 2 in the document's database.
            Assert.Equal(CompetitionType.Regional, document.CompetitionLevel);
            Assert.Equal("Tallinn", Column(document, "SELECT [location] FROM [Competition]"));
            Assert.Equal(2L, Column(document, "SELECT [type] FROM [Competition]"));
        }

        [Fact]
        public async Task FeedbackTypedInTheFormIsWhatTheServerReceives()
        {
            // Logged out, the form starts with no email, so the email that is sent is the typed
            // one.
            GetServiceOf<ISessionService>().Logout();
            var form = new FeedbackViewModel();
            Assert.Null(form.Email);

            form.Name = "Ann Lee";
            form.Email = "ann@club.example";
            // The form's SendCommand hands the message on so; its answer to the send shows a WPF
            // message box, so the test sends through the form's service.
            form.FeedbackService.HtmlBody = "The grid prints cut off";
            await form.FeedbackService.SendFeedbackAsync();

            // The server records each feedback as a map of fields. Exactly one must arrive, with
            // email, name and message as typed.
            var sent = server.Feedback.Single();
            Assert.Equal("ann@club.example", sent["email"]);
            Assert.Equal("Ann Lee", sent["name"]);
            Assert.Equal("The grid prints cut off", sent["message"]);
        }

        [Fact]
        public void CompetitionFileMovedElsewhereOpensWithItsData()
        {
            var saved = SavedCompetition("Summer Cup");
            var moved = NewPath();
            // The file is moved after it was saved and closed, and opening it from the new place
            // reads its data and reports the new path.
            File.Move(saved, moved);
            var main = Main();

            openDialog.Answer = moved;
            main.OpenFileCommand.Execute(null);

            Assert.Equal("Summer Cup", Active(main).Competition.Name);
            Assert.Equal(moved, Active(main).GetFilePath());
        }

        [Fact]
        public void OptionsAppliedAreWrittenToTheSettings()
        {
            // The setting is read first and restored and saved at the end, since Settings.Default
            // is shared by every test.
            var highlight = Settings.Default.HighlightNotes;
            var main = Main();

            main.OptionsCommand.Execute(null);
            var options = (OptionsViewModel)dialogs["optionsDialog"].Shown;
            var model = (OptionsModel)options.Model;
            // The options model carries the assembly version under OptionsModel.AppVersion, and
            // applying a flipped HighlightNotes writes it to the settings.
            Assert.Equal(typeof(MainWindowViewModel).Assembly.GetName().Version.ToString(), model[OptionsModel.AppVersion].Value);
            model["HighlightNotes"].Value = !highlight;
            options.ApplyCommand.Execute(null);

            Assert.Equal(!highlight, Settings.Default.HighlightNotes);
            Settings.Default.HighlightNotes = highlight;
            Settings.Default.Save();
        }

        [Fact]
        public void AboutListsTheProgramsInformation()
        {
            var main = Main();

            main.AboutCommand.Execute(null);

            var about = (AboutViewModel)dialogs["aboutDialog"].Shown;
            // Info items are matched by their full title text, for the version and for the
            // operating system string.
            Assert.Contains("Version: " + typeof(MainWindowViewModel).Assembly.GetName().Version, about.InfoItems.Select(i => i.Title));
            Assert.Contains("Operating System: " + Environment.OSVersion, about.InfoItems.Select(i => i.Title));
        }

        [Fact]
        public void LanguageMenuListsTheLanguagesAndSelectingOneChangesTheCulture()
        {
            var culture = CultureInfo.CurrentUICulture;
            var main = Main();
            // Languages lists ru-RU then en-US, tagged with culture names. Choosing English sets
            // the UI culture, saves it as UICulture and checks only that item.
            Assert.Equal(new[] { "ru-RU", "en-US" }, main.Languages.Select(l => (string)l.Tag));

            var english = main.Languages.Single(l => (string)l.Tag == "en-US");
            english.ItemCommand.Execute(null);

            Assert.Equal("en-US", CultureInfo.CurrentUICulture.Name);
            Assert.Equal("en-US", Settings.Default.UICulture);
            Assert.Equal(new[] { false, true }, main.Languages.Select(l => l.IsChecked));
            // The UI culture is restored, and UICulture is saved as ru-RU for the tests that
            // follow.
            CultureInfo.CurrentUICulture = culture;
            Settings.Default.UICulture = "ru-RU";
            Settings.Default.Save();
        }

        [Fact]
        public void CompetitionLevelAndNameAreWrittenToTheDatabase()
        {
            var main = Main();
            main.NewCompetitionCommand.Execute(null);
            var document = Active(main);

            document.CompetitionLevel = CompetitionType.Regional;
            document.Competition.Name = "Club Cup";

            // Setting the level and the name writes them to the Competition row before any save,
            // while the document stays modified.
            Assert.True(document.IsModified);
            Assert.Equal((long)CompetitionType.Regional, Column(document, "SELECT [type] FROM [Competition]"));
            Assert.Equal("Club Cup", Column(document, "SELECT [name] FROM [Competition]"));
            Assert.Contains(document.CompetitionLevelItems, i => i.Value == CompetitionType.Regional);
        }

        [Fact]
        public void CatalogueResolvesTheProgramsActivitiesAndRefusesAnUnknownKind()
        {
            // ActivityString converts from a string on assignment. The test checks a known name,
            // an ID that converts back to the same name, and an unknown kind that is not known.
            ActivityString kerugi = "taekwondo.kerugi";
            ActivityString team = "taekwondo.team.hyeong";

            Assert.True(kerugi.IsKnownActivityString);
            Assert.Equal(0x10001UL, kerugi.ID);
            Assert.Equal("taekwondo.team.hyeong", ((ActivityString)team.ID).Value);
            Assert.False(((ActivityString)"taekwondo.karate").IsKnownActivityString);
            var supported = GetServiceOf<IActivityService>().GetSupportedActivities().ToList();
            // Every supported activity is titled with a name from the Programs setting, and kerugi
            // is among them with the same ID.
            Assert.Contains(supported, a => a.Title == "taekwondo.kerugi" && a.Value == kerugi.ID);
            Assert.All(supported, a => Assert.Contains(a.Title, Settings.Default.Programs.Cast<string>()));
            // A Type outside the catalogue makes CreateActivityViewModel throw
            // ArgumentOutOfRangeException instead of returning a view model.
            Assert.Throws<ArgumentOutOfRangeException>(() => GetServiceOf<IActivityService>().CreateActivityViewModel(new DataObjects.Model.ActivityModel { Type = 0x7F7FUL }));
        }

        [Fact]
        public void OlderDatabaseGainsWhatItsUpdateStepsAdd()
        {
            var file = Path.Combine(folder, "old.db");
            // The test relies on a new database file already having the Sportsman and Db tables.
            // It drops the birthdate column and sets the stored version back to 1.3.9.
            using (var db = new SQLiteDB("Data Source=" + file))
            {
                db.ExecuteTransaction(t => db.ExecuteNonQuery("ALTER TABLE [Sportsman] DROP COLUMN [birthdate]; UPDATE [Db] SET [Version] = '1.3.9'"));

                // CheckVersion runs inside a transaction. Afterwards the column is back, the
                // version reads 1.3.15 and no update steps remain.
                db.ExecuteTransaction(t => db.CheckVersion());
                db.QuietOpen(out _);

                Assert.Equal(1L, db.ExecuteScalar("SELECT COUNT(*) FROM pragma_table_info('Sportsman') WHERE [name] = 'birthdate'"));
                Assert.Equal(new Version(1, 3, 15), db.GetDbVersion());
                Assert.Empty(db.GetUpdates());
            }
        }

        [Fact]
        public void DatabaseWithoutAVersionTableGetsEveryStep()
        {
            var file = Path.Combine(folder, "oldest.db");
            using (var db = new SQLiteDB("Data Source=" + file))
            {
                // With the Db table gone there is no stored version, so CheckVersion runs every
                // step, which brings sportsman_team back.
                db.ExecuteTransaction(t => db.ExecuteNonQuery("DROP TABLE [Db]; DROP TABLE [sportsman_team]"));

                db.ExecuteTransaction(t => db.CheckVersion());
                db.QuietOpen(out _);

                Assert.True(db.IsTableExist("sportsman_team"));
                Assert.Equal(new Version(1, 3, 15), db.GetDbVersion());
            }
        }

        [Fact]
        public void FileThatIsNotACompetitionIsNotOpenedNorRemembered()
        {
            var path = NewPath();
            // Plain text under a .zip name: opening throws, and nothing is added to the opened
            // documents or to the remembered files.
            File.WriteAllText(path, "not a zip");
            var main = Main();
            openDialog.Answer = path;

            Assert.ThrowsAny<Exception>(() => main.OpenFileCommand.Execute(null));

            Assert.Empty(main.DockManagerViewModel.OpenedFiles);
            Assert.Empty(Settings.Default.OpenedFiles);
        }

        [Fact]
        public void ClosingTheActiveDocumentActivatesTheOtherAndTheTitleFollows()
        {
            var main = Main();
            main.NewCompetitionCommand.Execute(null);
            var first = Active(main);
            saveDialog.Answer = NewPath();
            // Only the first competition is saved. The second is new, so the window title differs
            // while it is active.
            main.SaveFileAsCommand.Execute(null);
            main.NewCompetitionCommand.Execute(null);
            Assert.NotEqual(first.Title, main.Title);

            // Closing the active second document activates the first, and both the window and the
            // dock manager take the first document's title.
            main.CloseFileCommand.Execute(null);

            Assert.Same(first, main.DockManagerViewModel.ActiveDocument);
            Assert.Equal(first.Title, main.Title);
            Assert.Equal(first.Title, main.DockManagerViewModel.Title);
        }
    }
}
