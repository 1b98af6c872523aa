using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using DevExpress.Mvvm;
using GaldeDex.Activities.Generic.Model;
using GaldeDex.Activities.Generic.ViewModel;
using GaldeDex.Activities.ViewModel;
using GaldeDex.Data;
using GaldeDex.Model;
using GaldeDex.MVVM;
using GaldeDex.Services;
using GaldeDex.ViewModel;
using NPOI.XSSF.UserModel;
using Xunit;
using Get = GaldeDex.DataObjects.Json.Get;

namespace GaldeDex.Tests
{
    /// <summary>
    /// The activity base and the import: requests and reference data read from workbooks the tests
    /// write, through ImportService as the start registers it.
    /// </summary>
    public class ActivityBaseImportTests : IDisposable
    {
        const ulong Kerugi = 0x10001, Matsogi = 0x10002, Hyeong = 0x10003;
        readonly string _folder = Path.Combine(Path.GetTempPath(), "GaldeDexTests", Guid.NewGuid().ToString());
        readonly SQLiteDB _db;
        readonly IImportService _import;

        public ActivityBaseImportTests()
        {
            ServiceContainer.Default.RegisterService(LogService.ServiceName, new LogService());
            ServiceContainer.Default.RegisterService(new ActivityService());
            ServiceContainer.Default.RegisterService(ImportService.ServiceName, new ImportService());
            _import = ServiceContainer.Default.GetService<IImportService>(ImportService.ServiceName);
            _db = new SQLiteDB(new SQLiteConnectionStringBuilder { DataSource = Path.Combine(_folder, "competition.db"), Pooling = false }.ConnectionString);
            // the age category 8-9 and one weight category of each sex the activities have
            _db.Insert("INSERT INTO [agecat] ([agecat_id], [code], [caption], [agefrom], [ageto], [is_date_related]) VALUES (1, '8-9', '8-9 лет', 8, 9, 1)");
            _db.Insert("INSERT INTO [weight_cat] ([weightcat_id], [caption], [sex_id], [agecat_id]) VALUES ('w1', 'до 30кг', 'MALE', 1)");
        }

        public void Dispose()
        {
            _db.Dispose();
            Directory.Delete(_folder, true);
        }

        long AddActivity(ulong type)
        {
            _db.QuietOpen(out _);
            var id = _db.CreateActivity(1, "activity", type, 1);
            _db.Query("UPDATE [Activity] SET [agecat_id] = 1 WHERE [id] = ?", id);
            return id;
        }

        long Count(string sql, params object[] values) => Convert.ToInt64(_db.SelectScalar("SELECT COUNT(*) FROM " + sql, values));

        /// <summary>
        /// A workbook of one sheet whose rows are the given cells, as text.
        /// </summary>
        string Workbook(string name, params string[][] rows) => Workbook(_folder, name, rows);

        internal static string Workbook(string folder, string name, params string[][] rows)
        {
            var path = Path.Combine(folder, name);
            using (var workbook = new XSSFWorkbook())
            {
                var sheet = workbook.CreateSheet("Лист1");
                for (int r = 0; r < rows.Length; r++)
                {
                    var row = sheet.CreateRow(r);
                    for (int c = 0; c < rows[r].Length; c++)
                        row.CreateCell(c).SetCellValue(rows[r][c]);
                }
                using (var file = File.Create(path))
                    workbook.Write(file);
            }
            return path;
        }

        internal static readonly string[] RequestHeader = { "request_num", "request_date", "lastname", "firstname", "middlename", "birthdate", "sex_id", "category_code",
            "agecat", "agecat_id", "agefrom", "ageto", "weightcat", "weight", "hyeong_sport_discipline", "team_num", "team_name", "sport_discipline" };

        internal static string[] Request(string num, string lastname, string sex, string birthdate) =>
            new[] { num, "2012-03-01", lastname, "Иван", "Петрович", birthdate, sex, "1", "8-9", "1", "от8", "до9", "до 30кг", "28", "хёнг", "7", "Динамо", "спарринг" };

        string Requests(params string[][] requests) =>
            Workbook("requests.rqe", new[] { new[] { "Заявка" }, new[] { "Хёнг" }, RequestHeader }.Concat(requests).ToArray());

        void ImportHyeongDisciplines(long activity) =>
            _import.ImportDictionaries(_db, activity, Hyeong, Workbook("sport_discipline.xlsx", new[] { "Хёнг" }, new[] { "8-9 лет" }, new[] { "8-9" }));

        GaldeDex.DataObjects.Model.IActivityModel Activity(long id) => _db.GetActivityModels(1).Single(a => a.Id == id);

        [Fact]
        public void RequestsFromAWorkbookLandAsSportsmenInTheirDisciplines()
        {
            var activity = AddActivity(Hyeong);
            ImportHyeongDisciplines(activity);

            var imported = _import.ImportRequest(_db, Activity(activity), Requests(
                Request("1", "Иванов", "MALE", "2003-05-01"),
                Request("2", "Сидорова", "FEMALE", "2003-06-01")), null, new ImportContext());

            Assert.True(imported);
            var sportsman = _db.SelectRow("SELECT * FROM [Sportsman] WHERE [lastname] = 'ИВАНОВ'");
            Assert.Equal("Иван", sportsman["firstname"]);
            Assert.Equal("ПЕТРОВИЧ", sportsman["surname"]);
            Assert.Equal(Constants.CountryID, sportsman["country_id"]);
            // the men's discipline of 2003 was imported, the women's was not: only his request stays
            var request = _db.SelectRow("SELECT * FROM [sportsman_request]");
            Assert.Equal(1, Count("[sportsman_request]"));
            Assert.Equal(sportsman["id"], request["sportsman_id"]);
            Assert.Equal(activity, request["activity_id"]);
            Assert.Equal("1", request["request_id"]);
            Assert.Equal("Динамо", _db.SelectRow("SELECT t.* FROM [Team] t INNER JOIN [sportsman_team] st ON st.[team_id] = t.[id] WHERE st.[sportsman_id] = ?", sportsman["id"])["name"]);
            Assert.Equal(1, Count("[v_team_by_activity] WHERE [activity_id] = ?", activity));
        }

        [Fact]
        public void ASparringRequestFindsItsDisciplineThroughItsWeightCategory()
        {
            var activity = AddActivity(Kerugi);
            _db.Insert("INSERT INTO [weight_cat] ([weightcat_id], [caption], [sex_id], [agecat_id]) VALUES ('w2', 'до 30кг', '53', 1)");
            _import.ImportDictionaries(_db, activity, Kerugi, Workbook("sport_discipline.xlsx", new[] { "Кёруги" }, new[] { "50кг–до 52кг" }, new[] { "Весовые категории (кг)" }));
            string[] Weighing(string num, string weight) => Request(num, "Иванов", "53", "2003-05-01").Select((v, i) => i == 12 || i == 13 ? weight : v).ToArray();

            // the weight "до 52" gives the category "до 52кг", whose discipline the import made; no category ends in "до 60кг"
            Assert.True(_import.ImportRequest(_db, Activity(activity), Requests(Weighing("1", "до 52"), Weighing("2", "до 60")), null, new ImportContext()));

            Assert.Equal("1", _db.SelectRow("SELECT * FROM [sportsman_request]")["request_id"]);
            Assert.Equal(1, Count("[sportsman_request]"));
        }

        [Fact]
        public void MatsogiRequestsLandAsSportsmenWithTheirFightSides()
        {
            var activity = AddActivity(Matsogi);
            var header = RequestHeader.Concat(new[] { "sportsman_uuid", "event_code", "athlete_names", "competition_id", "competition_url", "match_number", "forms", "starting_number", "mark1", "mark2", "points" }).ToArray();
            string[] Row(string num, string lastname, string eventCode) => Request(num, lastname, "MALE", "2003-05-01")
                .Concat(new[] { "u" + num, eventCode, lastname, "5", "http://site/5", "A1", "Хёнг", num, "x", "", "7,5" }).ToArray();

            // the second row is a team event: its sportsman is written, his request is not
            Assert.True(_import.ImportRequest(_db, Activity(activity), Workbook("matsogi.rqe", new[] { "Заявка" }, new[] { "Мацоги" }, header,
                Row("1", "Иванов", "M1"), Row("2", "Петров", "T1 T2")), null, new ImportContext()));

            Assert.Equal(new[] { "ИВАНОВ", "ПЕТРОВ" }, _db.Select("SELECT [lastname] FROM [Sportsman] ORDER BY [lastname]").Rows.Cast<DataRow>().Select(r => r[0]));
            Assert.Equal(_db.SelectScalar("SELECT [id] FROM [Sportsman] WHERE [lastname] = 'ИВАНОВ'"), _db.SelectRow("SELECT * FROM [sportsman_request]")["sportsman_id"]);
            Assert.Equal(1, Count("[sportsman_request]"));
            var side = _db.SelectRow("SELECT o.*, f.[tour] FROM [opposition] o INNER JOIN [Fight] f ON f.[id] = o.[fight_id]");
            Assert.Equal(new object[] { "Blue", 7.5, "A 1", "Хёнг" }, new[] { side["color"], side["points"], side["tour"], side["category_ext_id"] });
        }

        [Fact]
        public void AWorkbookTheImportRejectsGivesItsErrorAndWritesNothing()
        {
            var activity = AddActivity(Hyeong);
            ImportHyeongDisciplines(activity);
            var model = Activity(activity);

            // a needed column missing
            var noDate = Workbook("nodate.rqe", new[] { "Заявка" }, new[] { "Хёнг" }, RequestHeader.Where(h => h != "request_date").ToArray(),
                Request("1", "Иванов", "MALE", "2003-05-01").Where((v, i) => i != 1).ToArray());
            var error = Assert.Throws<GaldeDexException>(() => _import.ImportRequest(_db, model, noDate, null, new ImportContext()));
            Assert.IsType<KeyNotFoundException>(error.InnerException);

            // a sportsman too old for the age category stops the whole file, rows before him included
            error = Assert.Throws<GaldeDexException>(() => _import.ImportRequest(_db, model, Requests(
                Request("1", "Иванов", "MALE", "2003-05-01"),
                Request("2", "Петров", "MALE", "1990-01-01")), null, new ImportContext()));
            Assert.IsType<FormatException>(error.InnerException);
            Assert.Equal(0, Count("[Sportsman]"));
            Assert.Equal(0, Count("[sportsman_request]"));
        }

        [Fact]
        public void ASportsmanImportedAgainIsFoundByNameAndBirthDateAndGetsASecondRequest()
        {
            var activity = AddActivity(Hyeong);
            ImportHyeongDisciplines(activity);

            _import.ImportRequest(_db, Activity(activity), Requests(Request("1", "Иванов", "MALE", "2003-05-01")), null, new ImportContext());
            _import.ImportRequest(_db, Activity(activity), Requests(Request("2", "иванов", "MALE", "2003-05-01")), null, new ImportContext());

            Assert.Equal(1, Count("[Sportsman]"));
            Assert.Equal(2, Count("[sportsman_request] WHERE [sportsman_id] = ?", _db.SelectScalar("SELECT [id] FROM [Sportsman]")));
        }

        [Fact]
        public void TheAgeWindowEndsTheDayBeforeTheBirthdayAfterTheUpperAge()
        {
            var activity = AddActivity(Hyeong);
            ImportHyeongDisciplines(activity);
            string[] On(string date, string num) => Request(num, "Иванов", "MALE", "2003-05-01").Select((v, i) => i == 1 ? date : v).ToArray();

            // born 2003-05-01, ages 8 to 9: from 2011-05-01 to 2013-04-30
            Assert.True(_import.ImportRequest(_db, Activity(activity), Requests(On("2011-05-01", "1"), On("2013-04-30", "2")), null, new ImportContext()));
            var error = Assert.Throws<GaldeDexException>(() => _import.ImportRequest(_db, Activity(activity), Requests(On("2013-05-01", "3")), null, new ImportContext()));
            Assert.IsType<FormatException>(error.InnerException);
            Assert.Throws<GaldeDexException>(() => _import.ImportRequest(_db, Activity(activity), Requests(On("2011-04-30", "4")), null, new ImportContext()));
            Assert.Equal(2, Count("[sportsman_request]"));
        }

        [Fact]
        public void AnActivityKindWithoutAnImportIsRefused()
        {
            var activity = AddActivity(0x10005);

            Assert.Throws<ArgumentOutOfRangeException>(() => _import.ImportRequest(_db, Activity(activity), Requests(Request("1", "Иванов", "MALE", "2003-05-01")), null, new ImportContext()));
        }

        [Fact]
        public void ACompetitionFromTheSiteBringsItsRequestsSportsmenIntoTheActivityOnce()
        {
            var activity = AddActivity(Kerugi);
            var comp = new Get.CompetitionObject
            {
                Requests = new List<Get.RequestObject>
                {
                    new Get.RequestObject { Sportsmans = new List<Get.SportsmanObject> { new Get.SportsmanObject { Id = 11, Lastname = "Иванов", Firstname = "Иван" } } },
                    new Get.RequestObject { Sportsmans = new List<Get.SportsmanObject> { new Get.SportsmanObject { Id = 12, Lastname = "Петров", Firstname = "Пётр" } } }
                }
            };

            Assert.True(_import.ImportSite(_db, Activity(activity), comp, new List<long?> { activity }, new ImportContext()));
            Assert.False(_import.ImportSite(_db, Activity(activity), comp, new List<long?> { activity }, new ImportContext()));
            Assert.False(_import.ImportSite(_db, Activity(activity), comp, new List<long?> { activity + 1 }, new ImportContext()));

            Assert.Equal(new[] { "Иванов", "Петров" }, _db.SelectSportsmanForActivity(activity).Rows.Cast<DataRow>().Select(r => r["lastname"]).OrderBy(n => n));
        }

        [Fact]
        public void ReferenceDataFromFilesGivesDisciplinesWeightCategoriesAndWinReasons()
        {
            var activity = AddActivity(Kerugi);

            _import.ImportDictionaries(_db, activity, Kerugi, Workbook("sport_discipline.xlsx", new[] { "Кёруги" }, new[] { "50кг–52кг" }, new[] { "Весовые категории (кг)" }));
            _import.ImportDictionaries(_db, activity, Kerugi, Workbook("win_reason.xlsx", new[] { "Код", "Описание" }, new[] { "PTF", "По очкам" }, new[] { "KO", "Нокаут" }));

            Assert.Equal(new[] { "50кг", "52кг" }, _db.Select("SELECT [caption] FROM [weight_cat] WHERE [weightcat_id] <> 'w1' ORDER BY [caption]").Rows.Cast<DataRow>().Select(r => r[0]));
            Assert.Equal(2, Count("[sport_discipline] sd INNER JOIN [weight_cat] wc ON wc.[weightcat_id] = sd.[weightcat_id] WHERE sd.[agecat_id] = 1"));
            Assert.Equal(new[] { "KO", "PTF" }, _db.Select("SELECT [code] FROM [win_reason] ORDER BY [code]").Rows.Cast<DataRow>().Select(r => r[0]));
        }
    }

    /// <summary>
    /// The jobs every activity has, on the kerugi activity as the competition document opens it;
    /// the views' named services answered by the test.
    /// </summary>
    [Collection("Settings")]
    public class ActivityBaseTests : IDisposable
    {
        class Answers : IMessageBoxService
        {
            // No to the mat plan question, yes to every confirmation
            public MessageResult Show(string text, string caption, MessageButton button, MessageIcon icon, MessageResult defaultResult) =>
                caption == "Вопрос" ? MessageResult.No : MessageResult.Yes;
        }

        const ulong Kerugi = 0x10001;
        readonly string _folder = Path.Combine(Path.GetTempPath(), "GaldeDexTests", Guid.NewGuid().ToString("N"));
        readonly DocumentViewModel _document;
        readonly Dialog _ages = new Dialog();
        readonly OpenDialog _openFile = new OpenDialog();
        readonly SQLiteDB _db;
        readonly long _activityId;

        public ActivityBaseTests()
        {
            ServiceContainer.Default.RegisterService(EnvironmentService.ServiceName, new EnvironmentService(new string[0]));
            ServiceContainer.Default.RegisterService(ImportService.ServiceName, new ImportService());
            Directory.CreateDirectory(_folder);
            _document = Competitions.NewDocument();
            _db = _document.DB;
            _db.QuietOpen(out _);
            _activityId = _db.CreateActivity(_document.Competition.Id.Value, "Кёруги", Kerugi, 1);
            _db.Query("UPDATE [Activity] SET [agecat_id] = 1 WHERE [id] = ?", _activityId);
            _db.Insert("INSERT INTO [WinReason] ([activity_id], [name], [is_default]) VALUES (?, 'по очкам', 1)", _activityId);
        }

        public void Dispose()
        {
            _db.Dispose();
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// The activity as the document opens it: ActivityService makes it for its kind, the
        /// document is its parent, and its view's services are the test's.
        /// </summary>
        FightActivityViewModel Open() => Competitions.Open<FightActivityViewModel>(_document, _activityId,
            new Dictionary<string, Dialog> { ["AgeDirectoryDialogService"] = _ages }, ("MessageBoxService", new Answers()), ("ImportFileDialogService", _openFile));

        /// <summary>
        /// The kerugi disciplines of ages 8 to 9 read from their file, and a request of that
        /// sportsman weighed into the 52 kg category.
        /// </summary>
        string[] WeighedRequest(string lastname)
        {
            _db.Insert("INSERT INTO [agecat] ([agecat_id], [agefrom], [ageto], [is_date_related]) VALUES (1, 8, 9, 1)");
            _db.Insert("INSERT INTO [weight_cat] ([weightcat_id], [caption], [sex_id], [agecat_id]) VALUES ('w2', 'до 30кг', '53', 1)");
            ServiceContainer.Default.GetService<IImportService>(ImportService.ServiceName).ImportDictionaries(_db, _activityId, Kerugi,
                ActivityBaseImportTests.Workbook(_folder, "sport_discipline.xlsx", new[] { "Кёруги" }, new[] { "50кг–до 52кг" }, new[] { "Весовые категории (кг)" }));
            return ActivityBaseImportTests.Request("1", lastname, "53", "2003-05-01").Select((v, i) => i == 12 || i == 13 ? "до 52" : v).ToArray();
        }

        [Fact]
        public void AgesAreAddedAndChangedInTheDirectoryDialog()
        {
            var activity = Open();
            activity.Directories[0].ItemCommand.Execute(null);
            var ages = (AgeDirectoryViewModel)_ages.Shown;

            ages.AddCommand.Execute(null);
            ages.SelectedItem.Name = "Юноши";
            ages.SelectedItem.AgeFrom = 12;
            ages.ApplyCommand.Execute(null);
            Assert.Equal("Юноши", _db.SelectScalar("SELECT [name] FROM [Age] WHERE [activity_id] = ? AND [agefrom] = 12", _activityId));
            Assert.Contains(ages.SelectedItem, activity.AgeItems);
            Assert.False(ages.ApplyCommand.CanExecute(null));

            ages.SelectedItem.Name = "Кадеты";
            ages.ApplyCommand.Execute(null);
            Assert.Equal("Кадеты", _db.SelectScalar("SELECT [name] FROM [Age] WHERE [activity_id] = ?", _activityId));
        }

        /// <summary>
        /// The owner's answer to CancelDelete is the test's (the activity's own asks through WPF's
        /// message box types).
        /// </summary>
        [Fact]
        public void ADeletionTheOwnerCancelsKeepsTheRowAndAnAllowedOneTakesItFromTheTable()
        {
            _db.Insert("INSERT INTO [WinReason] ([activity_id], [name]) VALUES (?, 'нокаут')", _activityId);
            var activity = Open();
            var reasons = new WinReasonDirectoryViewModel();
            reasons.SetParentViewModel(activity);
            var cancel = true;
            reasons.CancelDelete += (s, e) => e.Cancel = cancel && e.Items.Single().Name == "нокаут";
            reasons.Initialize();

            reasons.SelectedItem = reasons.Items.Single(r => r.Name == "нокаут");
            reasons.DeleteCommand.Execute(null);
            Assert.Equal(2, reasons.Items.Count);

            cancel = false;
            reasons.DeleteCommand.Execute(null);
            reasons.ApplyCommand.Execute(null);
            Assert.Equal(new[] { "по очкам" }, _db.Select("SELECT [name] FROM [WinReason] WHERE [activity_id] = ?", _activityId).Rows.Cast<DataRow>().Select(r => r[0]));
            Assert.Equal(new[] { "по очкам" }, activity.WinReasonItems.Select(w => w.Name));
        }

        [Fact]
        public void RequestsImportedFromAFileLandInTheActivityWithTheirHistory()
        {
            var request = WeighedRequest("Иванов");
            var activity = Open();
            _openFile.Answer = ActivityBaseImportTests.Workbook(_folder, "requests.rqe", new[] { "Заявка" }, new[] { "Кёруги" }, ActivityBaseImportTests.RequestHeader, request);

            activity.ImportFileCommand.Execute(null);

            Assert.Equal(_activityId, _db.SelectRow("SELECT * FROM [sportsman_request]")["activity_id"]);
            Assert.Equal("ИВАНОВ", _db.SelectScalar("SELECT [lastname] FROM [Sportsman]"));
            Assert.Equal("requests.rqe", _db.SelectScalar("SELECT [file] FROM [ImportHistory]"));
        }

        [Fact]
        public void RequestFilesInTheRequestsFolderAreImportedEachWithItsHistory()
        {
            var request = WeighedRequest("Петров");
            var activity = Open();
            var requestsDir = ServiceContainer.Default.GetService<IEnvironmentService>(EnvironmentService.ServiceName).RequestsDir;
            var name = Guid.NewGuid().ToString("N") + ".rqe";
            Directory.CreateDirectory(requestsDir);
            File.Move(ActivityBaseImportTests.Workbook(_folder, name, new[] { "Заявка" }, new[] { "Кёруги" }, ActivityBaseImportTests.RequestHeader, request), Path.Combine(requestsDir, name));
            try
            {
                activity.ImportSiteCommand.Execute(null);
            }
            finally
            {
                File.Delete(Path.Combine(requestsDir, name));
            }

            Assert.Equal("ПЕТРОВ", _db.SelectScalar("SELECT [lastname] FROM [Sportsman]"));
            Assert.Equal(_activityId.ToString(), Convert.ToString(_db.SelectScalar("SELECT [activity_unid] FROM [ImportHistory] WHERE [file] = ?", name)));
        }

        [Fact]
        public void TheDataForTheSiteIsWrittenToTheRequestsFolder()
        {
            var activity = Open();
            var file = Path.Combine(ServiceContainer.Default.GetService<IEnvironmentService>(EnvironmentService.ServiceName).RequestsDir, _activityId + ".rqw");
            if (File.Exists(file))
                File.Delete(file);

            activity.ExportDataSiteCommand.Execute(null);

            var data = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(file));
            File.Delete(file);
            Assert.Equal(new[] { Convert.ToInt64(_db.SelectScalar("SELECT [id] FROM [WinReason] WHERE [activity_id] = ?", _activityId)) }, data["winReason"].Select(t => (long)t));
        }

        [Fact]
        public void TheDisciplineHeaderTakesTheEnteredTitleKeptWithTheActivityAndEscapeRestoresTheDefault()
        {
            var activity = Open();
            var defaultTitle = activity.SportDisciplineTitle;

            Assert.False(activity.HeaderEnterCommand.CanExecute(""));
            activity.HeaderEnterCommand.Execute("Весовые категории");
            activity.Save();
            Assert.Equal("Весовые категории", Open().SportDisciplineTitle);
            activity.HeaderEscapeCommand.Execute(null);
            Assert.Equal(defaultTitle, activity.SportDisciplineTitle);
        }
    }
}
