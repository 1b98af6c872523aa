/*
 * Drives the activities of a freshly made competition document end to end. Each test class builds
 * a new document and opens its SQLite database in its constructor, registers the environment and
 * import services in DevExpress's ServiceContainer.Default, and disposes the database and deletes
 * its own temp folder in Dispose. Workbooks are written with NPOI into that folder. Activity view
 * models are opened through Competitions.Open, with test dialogs answering for the views'
 * services, and their commands run as a user would, the file dialog returning a prepared path.
 * Assertions then read the database with SQL or inspect the view models. Both classes sit in the
 * xUnit collection "Settings", so their tests never run in parallel; they share
 * ServiceContainer.Default and, in one test, Settings.Default.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows.Input;
using DevExpress.Mvvm;
using GaldeDex.Activities.Attempt.Model;
using GaldeDex.Activities.Attempt.ViewModel;
using GaldeDex.Activities.Generic.Model;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Activities.Generic.ViewModel;
using GaldeDex.Activities.ViewModel;
using GaldeDex.Data;
using GaldeDex.DataObjects.Model;
using GaldeDex.Model;
using GaldeDex.MVVM;
using GaldeDex.Properties;
using GaldeDex.Services;
using GaldeDex.Stubs;
using GaldeDex.ViewModel;
using NPOI.XSSF.UserModel;
using Xunit;
using Put = GaldeDex.DataObjects.Json.Put;

namespace GaldeDex.Tests
{
    /// <summary>
    /// The import on a competition and activities the program makes (a new document, activities
    /// written by SQLiteDBExtensions.CreateActivity), through the activities' commands and
    /// ImportService as the start registers it; the workbooks are the test's, with today's dates.
    /// </summary>
    [Collection("Settings")]
    public class ActivityBaseImportTests : IDisposable
    {
        /// <summary>
        /// Activity kinds as CreateActivity and ImportDictionaries take them. The Hyeong import
        /// needs the weight categories that a Kerugi activity's reference data makes first; see
        /// HyeongWithItsDisciplines.
        /// </summary>
        const ulong Kerugi = 0x10001, Matsogi = 0x10002, Hyeong = 0x10003, TeamKerugi = 0x10006;
        static readonly DateTime Today = DateTime.Today;
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder. Dispose
        /// deletes the folder and everything in it.
        /// </summary>
        readonly string _folder = Path.Combine(Path.GetTempPath(), "GaldeDexTests", Guid.NewGuid().ToString());
        readonly DocumentViewModel _document;
        readonly SQLiteDB _db;
        /// <summary>
        /// Stands in for the import file dialog: a command that opens the dialog gets the path in
        /// Answer.
        /// </summary>
        readonly OpenDialog _openFile = new OpenDialog();
        readonly IImportService _import;

        public ActivityBaseImportTests()
        {
            ServiceContainer.Default.RegisterService(EnvironmentService.ServiceName, new EnvironmentService(new string[0]));
            ServiceContainer.Default.RegisterService(ImportService.ServiceName, new ImportService());
            // Tests that call ImportRequest or ImportDictionaries directly use the instance
            // registered just above, not a separate one.
            _import = ServiceContainer.Default.GetService<IImportService>(ImportService.ServiceName);
            Directory.CreateDirectory(_folder);
            _document = Competitions.NewDocument();
            _db = _document.DB;
            // Opens the database before Add and the tests' SQL use it; the out value is discarded.
            _db.QuietOpen(out _);
        }

        public void Dispose()
        {
            // The database is disposed before the folder is removed.
            _db.Dispose();
            Directory.Delete(_folder, true);
        }

        long Add(ulong type)
        {
            // Opens the database again before every insert, whatever the activities opened earlier
            // may have done to it.
            _db.QuietOpen(out _);
            // Returns the new activity's id in the document's competition.
            return _db.CreateActivity(_document.Competition.Id.Value, "activity", type, 1);
        }

        /// <summary>
        /// Each opened activity gets no directory dialogs, the shared message box answers and this
        /// test's file dialog. A test that needs dialogs builds its own map, as the fight test
        /// does.
        /// </summary>
        T Open<T>(long id) where T : IActivityDocumentContent => Competitions.Open<T>(_document, id, new Dictionary<string, Dialog>(),
            ("MessageBoxService", new ActivityBaseTests.Answers()), ("ImportFileDialogService", _openFile));

        /// <summary>
        /// The file chosen in the activity's import dialog for the command.
        /// </summary>
        void Import(ICommand command, string path)
        {
            // The path must be set before Execute, because the command reads it from the dialog
            // while it runs.
            _openFile.Answer = path;
            command.Execute(null);
        }

        /// <summary>
        /// The reference data item the activity adds to its directories.
        /// </summary>
        internal static ICommand ReferenceData(ActivityViewModel activity) => activity.Directories.Last().ItemCommand;

        /// <summary>
        /// The argument is pasted after FROM, so it is a table with an optional WHERE. For example,
        /// Count("[ImportHistory] WHERE [file] = ?", name) runs SELECT COUNT(*) FROM
        /// [ImportHistory] WHERE [file] = ? with name bound. Convert.ToInt64 gives a long whatever
        /// numeric type the scalar comes back as.
        /// </summary>
        long Count(string sql, params object[] values) => Convert.ToInt64(_db.SelectScalar("SELECT COUNT(*) FROM " + sql, values));

        string Workbook(string name, params string[][] rows) => Workbook(_folder, name, rows);

        /// <summary>
        /// A workbook of one sheet whose rows are the given cells, as text; a null leaves its cell out.
        /// </summary>
        internal static string Workbook(string folder, string name, params string[][] rows)
        {
            // The name only sets the file name. The content is always XLSX, even for the ".rqe"
            // request files.
            var path = Path.Combine(folder, name);
            using (var workbook = new XSSFWorkbook())
            {
                var sheet = workbook.CreateSheet("Лист1");
                // Row r of the array becomes sheet row r, and cell c becomes column c. A null
                // creates no cell but keeps the column numbering, so {"a", null, "b"} puts "b" in
                // column C and leaves B empty.
                for (int r = 0; r < rows.Length; r++)
                {
                    var row = sheet.CreateRow(r);
                    for (int c = 0; c < rows[r].Length; c++)
                        if (rows[r][c] != null)
                            row.CreateCell(c).SetCellValue(rows[r][c]);
                }
                using (var file = File.Create(path))
                    workbook.Write(file);
            }
            return path;
        }

        /// <summary>
        /// The sparring title's weight categories and the forms' ages 8 to 9, as the activities'
        /// reference files give them.
        /// </summary>
        internal static string KerugiDisciplines(string folder) => Workbook(folder, "sport_discipline.xlsx", new[] { "Кёруги" }, new[] { "21–24кг, до 28кг, свыше 28кг" }, new[] { "Весовые категории (кг)" });

        /// <summary>
        /// The forms' reference workbook: a title row "Хёнг", the age caption "8-9 лет" and its
        /// range "8-9".
        /// </summary>
        string HyeongDisciplines() => Workbook("sport_discipline.xlsx", new[] { "Хёнг" }, new[] { "8-9 лет" }, new[] { "8-9" });

        /// <summary>
        /// The 17 request columns. Helpers below replace cells by these positions: 1 is
        /// request_date and 4 is middlename.
        /// </summary>
        internal static readonly string[] RequestHeader = { "request_num", "request_date", "lastname", "firstname", "middlename", "birthdate", "sex_id", "category_code",
            "agecat", "agecat_id", "agefrom", "ageto", "weightcat", "hyeong_sport_discipline", "team_num", "team_name", "sport_discipline" };

        /// <summary>
        /// A request of today of the age category 8 to 10 of a new competition.
        /// </summary>
        internal static string[] Request(string num, string lastname, string sex, DateTime birthdate, string weightcat = "до 28кг", string team = "Динамо") =>
            new[] { num, Today.ToString("yyyy-MM-dd"), lastname, "Иван", "Петрович", birthdate.ToString("yyyy-MM-dd"), sex, "1", "8-10", "1", "от8", "до10", weightcat, "хёнг", team == "Динамо" ? "7" : "3", team, "спарринг" };

        /// <summary>
        /// A request file is the row "Заявка", the row "Кёруги", the header and then one row per
        /// request, even when the file is imported into a forms or team activity. Request fills its
        /// rows in header order with the age category 8-10, the weight category "до 28кг" by
        /// default, and team number 7 for Динамо or 3 for any other team.
        /// </summary>
        internal static string Requests(string folder, string name, params string[][] requests) =>
            Workbook(folder, name, new[] { new[] { "Заявка" }, new[] { "Кёруги" }, RequestHeader }.Concat(requests).ToArray());

        /// <summary>
        /// A fresh random name for each file keeps one test's files apart. ImportHistory counts are
        /// made per file name.
        /// </summary>
        string Requests(params string[][] requests) => Requests(_folder, Guid.NewGuid().ToString("N") + ".rqe", requests);

        /// <summary>
        /// Each team of the activity by name: its sportsmen and how many disciplines it entered.
        /// </summary>
        internal static string[] Teams(IEnumerable<ITeamModel> teams) => teams.OrderBy(t => t.Name).Select(t =>
            t.Name + ": " + string.Join(", ", ((ISportsmanCollection)t).Sportsmans.Select(s => s.Lastname).OrderBy(n => n)) + " / " + ((ITeamDisciplineCollection)t).TeamDisciplines.Count).ToArray();

        /// <summary>
        /// The forms disciplines of an age category follow its weight categories, which the
        /// sparring title makes.
        /// </summary>
        long HyeongWithItsDisciplines()
        {
            // The Kerugi activity's id is used only for this reference import and is not returned.
            // The Hyeong activity is created after it and gets its own ages.
            _import.ImportDictionaries(_db, Add(Kerugi), Kerugi, KerugiDisciplines(_folder));
            var hyeong = Add(Hyeong);
            _import.ImportDictionaries(_db, hyeong, Hyeong, HyeongDisciplines());
            return hyeong;
        }

        /// <summary>
        /// Single throws when the id is not among the competition's activities.
        /// </summary>
        GaldeDex.DataObjects.Model.IActivityModel Activity(long id) => _db.GetActivityModels(_document.Competition.Id).Single(a => a.Id == id);

        [Fact]
        public void ReferenceDataMakesEveryWeightCategoryOfTheTitleForEachSexAndTheWinReasons()
        {
            // The kerugi activity starts with no weight categories or win reasons; both come from
            // the two workbooks imported below.
            var kerugi = Open<FightActivityViewModel>(Add(Kerugi));

            Import(ReferenceData(kerugi), KerugiDisciplines(_folder));
            Import(ReferenceData(kerugi), Workbook("win_reason.xlsx", new[] { "Код", "Описание" }, new[] { "PTF", "По очкам" }, new[] { "KO", "Нокаут" }));

            // Three captions times two sexes give six weight_cat rows, each caption once per sex.
            Assert.Equal(new[] { "FEMALE 21–24кг", "FEMALE до 28кг", "FEMALE свыше 28кг", "MALE 21–24кг", "MALE до 28кг", "MALE свыше 28кг" },
                _db.Select("SELECT [sex_id] || ' ' || [caption] FROM [weight_cat] ORDER BY 1").Rows.Cast<DataRow>().Select(r => r[0]));
            // The captions до 28кг, 21–24кг and свыше 28кг are expected to give the descriptions
            // 0-27kg, 21-24kg and 29-0kg, each twice (once per sex). They are sorted, so the order
            // here is not the captions' order.
            Assert.Equal(new[] { "0-27kg", "0-27kg", "21-24kg", "21-24kg", "29-0kg", "29-0kg" },
                _db.Select("SELECT sd.[description] FROM [sport_discipline] sd INNER JOIN [weight_cat] wc ON wc.[weightcat_id] = sd.[weightcat_id] AND wc.[sex_id] = sd.[sex_id] ORDER BY 1").Rows.Cast<DataRow>().Select(r => r[0]));
            // The header row "Код / Описание" is not taken as a reason: only the two data rows
            // come back, as code plus description.
            Assert.Equal(new[] { "KO Нокаут", "PTF По очкам" }, kerugi.WinReasonItems.Select(w => w.ShortName + " " + w.Name).OrderBy(n => n));
        }

        /// <summary>
        /// Children aged 8 to 10 today in two clubs; the forms have disciplines for ages 8 and 9, and
        /// the fourth child's weight category is not in the sparring title: nobody takes him.
        /// </summary>
        [Fact]
        public void ARequestFileLandsInEachActivityWithOneTeamPerTeamNameTheirEntriesAndTheListsRefreshed()
        {
            var kerugi = Open<FightActivityViewModel>(Add(Kerugi));
            var team = Open<FightTeamActivityViewModel>(Add(TeamKerugi));
            // Three activities of one competition take the same file in turn. Each one keeps only
            // the entries that fit its own reference data.
            var hyeong = Open<AttemptActivityViewModel>(Add(Hyeong));
            Import(ReferenceData(kerugi), KerugiDisciplines(_folder));
            Import(ReferenceData(hyeong), HyeongDisciplines());
            // Ages today: Иванов 8, Петров 10, Сидорова 9 (21–24кг, Спартак) and Кузнецов 10 (до
            // 60кг).
            var file = Requests(
                Request("1", "Иванов", "MALE", Today.AddYears(-8)),
                Request("2", "Петров", "MALE", Today.AddYears(-10)),
                Request("3", "Сидорова", "FEMALE", Today.AddYears(-9), "21–24кг", "Спартак"),
                Request("4", "Кузнецов", "MALE", Today.AddYears(-10), "до 60кг"));

            foreach (var activity in new ActivityViewModel[] { kerugi, team, hyeong })
                Import(activity.ImportFileCommand, file);

            // Names come back upper-cased. "/ 1" means one team discipline per team. Кузнецов is
            // in no team.
            Assert.Equal(new[] { "Динамо: ИВАНОВ, ПЕТРОВ / 1", "Спартак: СИДОРОВА / 1" }, Teams(kerugi.Teams));
            Assert.Equal(new[] { "Динамо: ИВАНОВ, ПЕТРОВ / 1", "Спартак: СИДОРОВА / 1" }, Teams(team.Teams));
            // The forms only have ages 8 to 9, so Петров, who is 10, is left out of the hyeong
            // activity.
            Assert.Equal(new[] { "Динамо: ИВАНОВ / 1", "Спартак: СИДОРОВА / 1" }, Teams(hyeong.Teams));
            Assert.Equal(new[] { "ИВАНОВ", "СИДОРОВА" }, _db.GetSportsmanModels(hyeong.Activity.Id.Value).Select(s => s.Lastname).OrderBy(n => n));
            // Only the weight categories someone entered appear in the activity's discipline list:
            // 0-27kg for the boys and 21-24kg for Сидорова.
            Assert.Equal(new[] { "0-27kg", "21-24kg" }, kerugi.SportDisciplineItems.Select(d => d.Name).OrderBy(n => n));
            // The three accepted people are each written once for the whole competition, not once
            // per activity.
            Assert.Equal(3, Count("[Sportsman]"));
            // The import history has one row per activity that read the file, so three rows for
            // one file.
            Assert.Equal(3, Count("[ImportHistory] WHERE [file] = ?", Path.GetFileName(file)));
        }

        /// <summary>
        /// The second row is a team event: its sportsman is written, his request is not. The third
        /// has no middle name, which leaves its cell out of the row.
        /// </summary>
        [Fact]
        public void MatsogiRequestsLandAsSportsmenWithTheirFightSides()
        {
            var matsogi = Open<FightActivityViewModel>(Add(Matsogi));
            // Matsogi files carry 11 more columns after the standard 17.
            var header = RequestHeader.Concat(new[] { "sportsman_uuid", "event_code", "athlete_names", "competition_id", "competition_url", "match_number", "forms", "starting_number", "mark1", "mark2", "points" }).ToArray();
            // Puts the given middle name into position 4 and appends the extra cells. A null
            // middle name leaves that cell out. mark2 is "", which still creates an empty cell.
            string[] Row(string num, string lastname, string eventCode, string middlename = "Петрович") => Request(num, lastname, "MALE", Today.AddYears(-9))
                .Select((v, i) => i == 4 ? middlename : v).Concat(new[] { "u" + num, eventCode, lastname + " Иван", "5", "http://site/5", "A1", "Хёнг", num, "x", "", "7,5" }).ToArray();

            // Event code "T1 T2" marks Петров's row; M1 and M2 are the others.
            Import(matsogi.ImportFileCommand, Workbook("matsogi.rqe", new[] { "Заявка" }, new[] { "Мацоги" }, header,
                Row("1", "Иванов", "M1"), Row("2", "Петров", "T1 T2"), Row("3", "Сидоров", "M2", null)));

            Assert.Equal(new[] { "ИВАНОВ", "ПЕТРОВ", "СИДОРОВ" }, _db.Select("SELECT [lastname] FROM [Sportsman] ORDER BY [lastname]").Rows.Cast<DataRow>().Select(r => r[0]));
            // Only the rows with codes M1 and M2 get a request. The test expects the ids back as
            // text.
            Assert.Equal(new[] { "1", "3" }, _db.Select("SELECT [request_id] FROM [sportsman_request] ORDER BY 1").Rows.Cast<DataRow>().Select(r => r[0]));
            var side = _db.SelectRow("SELECT o.*, f.[tour] FROM [opposition] o INNER JOIN [Fight] f ON f.[id] = o.[fight_id] ORDER BY o.[id]");
            // The first side is expected to be Blue, with "7,5" read as 7.5, match number A1
            // written as tour "A 1", and the forms cell "Хёнг" as its category.
            Assert.Equal(new object[] { "Blue", 7.5, "A 1", "Хёнг" }, new[] { side["color"], side["points"], side["tour"], side["category_ext_id"] });
        }

        [Fact]
        public void RequestFilesInTheRequestsFolderAreImportedEachWithItsHistory()
        {
            var kerugi = Open<FightActivityViewModel>(Add(Kerugi));
            Import(ReferenceData(kerugi), KerugiDisciplines(_folder));
            // The requests folder comes from the environment service registered in the
            // constructor, not from this test's folder.
            var requestsDir = ServiceContainer.Default.GetService<IEnvironmentService>(EnvironmentService.ServiceName).RequestsDir;
            Directory.CreateDirectory(requestsDir);
            var file = Requests(_folder, "requests.rqe", Request("1", "Петров", "MALE", Today.AddYears(-9)));
            var name = Path.Combine(requestsDir, Guid.NewGuid().ToString("N") + ".rqe");
            // Moving the file in under a random name keeps it from matching any other file in that
            // shared folder.
            File.Move(file, name);
            try
            {
                kerugi.ImportSiteCommand.Execute(null);
            }
            finally
            {
                // The file is removed even if the command throws, because Dispose cleans only this
                // test's own folder.
                File.Delete(name);
            }

            Assert.Equal(new[] { "Динамо: ПЕТРОВ / 1" }, Teams(kerugi.Teams));
            // The history row names the activity that read the file. Both sides are compared as
            // text, whatever the column's type.
            Assert.Equal(kerugi.Activity.Id.ToString(), Convert.ToString(_db.SelectScalar("SELECT [activity_unid] FROM [ImportHistory] WHERE [file] = ?", Path.GetFileName(name))));
        }

        /// <summary>
        /// The competition was made from the web service's list: its requests' sportsmen come from
        /// there (the service's replacement holds the competition put to it).
        /// </summary>
        [Fact]
        public void ACompetitionOfTheWebServiceBringsItsRequestsSportsmenIntoTheActivityOnce()
        {
            // Port 0 lets the server take a free port. Disposing it closes the listener.
            using (var server = new WebServer(0))
            {
                // Points the program's WebService at this server. The setting is not restored
                // afterwards.
                Settings.Default["Host"] = server.Url;
                var web = new WebService(new SessionService());
                ServiceContainer.Default.RegisterService(WebService.ServiceName, web);
                var comp = new Put.CompetitionObject();
                var club = new TeamModel<TeamAttributeModel, SportsmanAttributeModel> { Num = "7", Name = "Динамо" };
                club.Sportsmans.Add(new SportsmanModel<SportsmanAttributeModel> { Lastname = "Иванов", Firstname = "Иван", Birthdate = Today.AddYears(-8), Sex = "M" });
                comp.AssignTeams(new ITeamModel[] { club });
                // The id the server returns for the put competition becomes the document's
                // external id, which the site import uses to find it.
                _document.Competition.ExtId = web.PutData(comp);
                var kerugi = Open<FightActivityViewModel>(Add(Kerugi));

                kerugi.ImportSiteCommand.Execute(null);
                // A second run must not add Иванов again. Unlike the file imports, the name is
                // expected exactly as put, not upper-cased.
                kerugi.ImportSiteCommand.Execute(null);

                Assert.Equal(new[] { "Иванов" }, _db.SelectSportsmanForActivity(kerugi.Activity.Id.Value).Rows.Cast<DataRow>().Select(r => r["lastname"]));
            }
        }

        /// <summary>
        /// The forms' draw gives each imported entry a lot and the competition's two attempts, the
        /// second linked to the first; a score entered on the attempts page is written by the save.
        /// </summary>
        [Fact]
        public void TheFormsDrawGivesEachImportedEntryItsAttemptsWhoseScoreTheSaveWrites()
        {
            var hyeong = Open<AttemptActivityViewModel>(HyeongWithItsDisciplines());
            Import(hyeong.ImportFileCommand, Requests(Request("1", "Иванов", "MALE", Today.AddYears(-8)), Request("2", "Петров", "MALE", Today.AddYears(-8), team: "Спартак")));
            // Changing the attempt count marks the activity as unsaved; its title then ends with
            // "*".
            hyeong.Attributes.AttemptCount = 2;
            Assert.EndsWith("*", (string)hyeong.Title);
            var entered = hyeong.Teams.SelectMany(t => t.TeamDisciplines).First().Discipline;
            var sortition = (SortitionViewModel)hyeong.SortitionViewModel;
            // The draw works on the selected discipline, so the first entry's discipline is
            // clicked before sorting.
            sortition.ClickSportDisciplineCommand.Execute(entered);

            sortition.SortCommand.Execute(null);
            // the attempts page's row of the first entry (the page itself needs WPF)
            var entry = hyeong.Teams.SelectMany(t => t.TeamDisciplines).First();
            // AttemptMatrix[0] is the entry's first attempt. Its points are set through the row,
            // as the attempts page would set them.
            new AttemptRow(entry, hyeong.Attempts.Where(a => a.TeamId == entry.TeamId && a.DisciplineId == entry.DisciplineId)).AttemptMatrix[0].Points = 7.5;
            hyeong.Save();

            // The two entries get lots 1 and 2.
            Assert.Equal(new long[] { 1, 2 }, _db.Select("SELECT [lot] FROM [TeamDiscipline] ORDER BY [lot]").Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r[0])));
            // Two entries with two attempts each give four rows. Each attempt 2 points to attempt
            // 1 of the same team; each attempt 1 points to nothing.
            Assert.Equal(new[] { "1 after ", "1 after ", "2 after 1", "2 after 1" }, _db.Select("SELECT a.[num] || ' after ' || COALESCE(p.[num], '') FROM [Attempt] a " +
                "LEFT JOIN [Attempt] p ON p.[id] = a.[attempt_id] AND p.[team_id] = a.[team_id] ORDER BY 1").Rows.Cast<DataRow>().Select(r => r[0]));
            // Only the scored first attempt has 7.5 and is marked done.
            Assert.Equal(1, Count("[Attempt] WHERE [num] = 1 AND [points] = 7.5 AND [is_done] = 1"));
        }

        [Fact]
        public void AWorkbookTheImportRejectsGivesItsErrorAndWritesNothing()
        {
            var model = Activity(HyeongWithItsDisciplines());

            // a needed column missing
            var noDate = Workbook("nodate.rqe", new[] { "Заявка" }, new[] { "Хёнг" }, RequestHeader.Where(h => h != "request_date").ToArray(),
                Request("1", "Иванов", "MALE", Today.AddYears(-8)).Where((v, i) => i != 1).ToArray());
            // The missing column surfaces as a KeyNotFoundException inside GaldeDexException. The
            // cell at index 1 is also dropped, so every row keeps its own columns in line with the
            // header.
            var error = Assert.Throws<GaldeDexException>(() => _import.ImportRequest(_db, model, noDate, null, new ImportContext()));
            Assert.IsType<KeyNotFoundException>(error.InnerException);

            // a sportsman too old for the age category stops the whole file, rows before him included
            error = Assert.Throws<GaldeDexException>(() => _import.ImportRequest(_db, model, Requests(
                Request("1", "Иванов", "MALE", Today.AddYears(-8)),
                Request("2", "Петров", "MALE", Today.AddYears(-30))), null, new ImportContext()));
            Assert.IsType<FormatException>(error.InnerException);
            // Neither table gains a row: Иванов, who was valid, is not kept either.
            Assert.Equal(0, Count("[Sportsman]"));
            Assert.Equal(0, Count("[sportsman_request]"));
        }

        [Fact]
        public void ASportsmanImportedAgainIsFoundByNameAndBirthDateAndGetsASecondRequest()
        {
            var model = Activity(HyeongWithItsDisciplines());

            _import.ImportRequest(_db, model, Requests(Request("1", "Иванов", "MALE", Today.AddYears(-8))), null, new ImportContext());
            // The same birth date with a lower-case surname finds the existing sportsman, so the
            // name match ignores case.
            _import.ImportRequest(_db, model, Requests(Request("2", "иванов", "MALE", Today.AddYears(-8))), null, new ImportContext());

            Assert.Equal(1, Count("[Sportsman]"));
            // The second request attaches to the one Sportsman row.
            Assert.Equal(2, Count("[sportsman_request] WHERE [sportsman_id] = ?", _db.SelectScalar("SELECT [id] FROM [Sportsman]")));
        }

        /// <summary>
        /// Ages 8 to 10 of the requests: from the 8th birthday to the day before the 11th.
        /// </summary>
        [Fact]
        public void TheAgeWindowEndsTheDayBeforeTheBirthdayAfterTheUpperAge()
        {
            var model = Activity(HyeongWithItsDisciplines());
            var birthdate = Today.AddYears(-9);
            // Keeps the same person, born nine years ago, and changes only the request date at
            // index 1.
            string[] On(DateTime date, string num) => Request(num, "Иванов", "MALE", birthdate).Select((v, i) => i == 1 ? date.ToString("yyyy-MM-dd") : v).ToArray();

            // For a birth day D, a request on D plus 8 years (age 8) and one on D plus 11 years
            // minus a day (still 10) are both accepted. ImportRequest returns true.
            Assert.True(_import.ImportRequest(_db, model, Requests(On(birthdate.AddYears(8), "1"), On(birthdate.AddYears(11).AddDays(-1), "2")), null, new ImportContext()));
            // On D plus 11 years the person is 11, which is outside 8-10 and rejected.
            var error = Assert.Throws<GaldeDexException>(() => _import.ImportRequest(_db, model, Requests(On(birthdate.AddYears(11), "3")), null, new ImportContext()));
            Assert.IsType<FormatException>(error.InnerException);
            // The day before D plus 8 years the person is 7, which is also rejected, so only the
            // first two requests are written.
            Assert.Throws<GaldeDexException>(() => _import.ImportRequest(_db, model, Requests(On(birthdate.AddYears(8).AddDays(-1), "4")), null, new ImportContext()));
            Assert.Equal(2, Count("[sportsman_request]"));
        }

        [Fact]
        public void AnActivityKindWithoutAnImportIsRefused()
        {
            var model = Activity(Add(0x10004));

            // This kind is refused with ArgumentOutOfRangeException itself, not wrapped in
            // GaldeDexException.
            Assert.Throws<ArgumentOutOfRangeException>(() => _import.ImportRequest(_db, model, Requests(Request("1", "Иванов", "MALE", Today.AddYears(-8))), null, new ImportContext()));
        }

        /// <summary>
        /// Four boys' clubs and five girls' clubs: what the fights page's GenerateFights runs (the
        /// page itself is WPF) draws them and makes the brackets, which the planner puts on the
        /// courts, processing and a result carry on, and the save keeps.
        /// </summary>
        [Fact]
        public void GeneratedFightsAreTheImportedEntriesBracketsWhichArePlannedProcessedRankedAndSaved()
        {
            var id = Add(Kerugi);
            // Each named dialog records the view model it was last shown with. The test reads that
            // back from Shown.
            var dialogs = new[] { "editFightsDialog", "editFightDialog", "WinReasonDirectoryDialogService" }.ToDictionary(n => n, n => new Dialog());
            // Opens a new view model on the same activity id, so a second call reloads from the
            // database.
            FightActivityViewModel Open() => Competitions.Open<FightActivityViewModel>(_document, id, dialogs, ("MessageBoxService", new ActivityBaseTests.Answers()), ("ImportFileDialogService", _openFile));
            // Each team here has exactly one team discipline. Single throws otherwise.
            int Place(FightActivityViewModel activity, long? team) => activity.Teams.Single(t => t.Id == team).TeamDisciplines.Single().PlaceFrom;
            var kerugi = Open();
            Import(ReferenceData(kerugi), KerugiDisciplines(_folder));
            // Indexes 0 to 3 are four boys (Иванов, до 28кг) and 4 to 8 are five girls (Петрова,
            // 21–24кг). Each is in its own club, with request numbers 1 to 9.
            Import(kerugi.ImportFileCommand, Requests(new[] { "Динамо", "Спартак", "Зенит", "Торпедо", "Ротор", "Сокол", "Факел", "Енисей", "Урал" }
                .Select((club, i) => i < 4 ? Request((i + 1).ToString(), "Иванов", "MALE", Today.AddYears(-9), team: club) : Request((i + 1).ToString(), "Петрова", "FEMALE", Today.AddYears(-9), "21–24кг", club)).ToArray()));
            // Directories[2] opens the win reason directory, and the single reason "По очкам" is
            // added through it.
            kerugi.Directories[2].ItemCommand.Execute(null);
            var reasons = (WinReasonDirectoryViewModel)dialogs["WinReasonDirectoryDialogService"].Shown;
            reasons.AddCommand.Execute(null);
            reasons.SelectedItem.Name = "По очкам";
            reasons.ApplyCommand.Execute(null);
            kerugi.Attributes.ThirdPlace = true;
            kerugi.Attributes.CourtCount = 4;

            // Returns true once the brackets are made from the imported entries.
            Assert.True(Activities.Fight.ViewModel.FightCreationHandler.CreateFightsFromBrackets(kerugi));
            kerugi.Save();
            kerugi.EditFights();
            var planner = (EditFightsViewModel)dialogs["editFightsDialog"].Shown;
            // Of the four courts, only the first two are expected to be enabled.
            Assert.Equal(new[] { true, true, false, false }, planner.CourtItems.Select(c => c.IsEnabled));
            var disciplines = new[] { "0-27kg", "21-24kg" }.Select(name => kerugi.DisciplineItems.Single(d => d.Title == name)).ToList();
            foreach (var court in planner.CourtItems.Take(2))
            {
                planner.SelectedCourtItem = court;
                // Court 0 gets the boys' category (disciplines[0]) and court 1 gets the girls'
                // category.
                planner.SelectedDisciplineItem = disciplines[court.Court];
                planner.AddCommand.Execute(null);
            }
            Assert.EndsWith("*", (string)kerugi.Title);
            // Tools[2] runs the processing that decides the girls' byes, as the checks below
            // expect.
            kerugi.Tools[2].ItemCommand.Execute(null);

            // the boys' semifinals, bronze fight and final; the girls' fight of lots 1 and 2, the
            // byes of lots 3 to 5 which processing decided, their semifinals, bronze fight and final
            var boys = disciplines[0].Fights;
            var girls = disciplines[1].Fights;
            // Each fight reads "denominator day court": two semifinals, then the bronze fight and
            // the final, all on day 1 and court 0.
            Assert.Equal(new[] { "2 1 0", "2 1 0", "1 1 0 third", "1 1 0" }, boys.Select(f => $"{f.Denominator} {f.Day} {f.Court}{(f.ThirdPlace ? " third" : "")}"));
            // The final's red side comes from the second semifinal.
            Assert.Same(boys[1], boys[3].FightModelRed);
            // Five girls give a bracket of eight: four quarter fights (denominator 4), two
            // semifinals, then the bronze fight and the final.
            Assert.Equal(new[] { 4, 4, 4, 4, 2, 2, 1, 1 }, girls.Select(f => f.Denominator));
            // The first quarter (lots 1 and 2) is a real fight. The other three are byes, which
            // are done, inactive and on court 1.
            Assert.Equal(new[] { false, true, true, true }, girls.Take(4).Select(f => f.IsDone && !f.IsActive && f.Court == 1));
            // girls[5] is the second semifinal, in the same order as the boys' fights.
            var semifinal = girls[5];
            kerugi.EditFight(semifinal, semifinal);
            var dialog = (EditFightViewModel)dialogs["editFightDialog"].Shown;
            dialog.ChangeBlueScoreCommand.Execute("5");
            dialog.ChangeRedScoreCommand.Execute("2");
            // Blue wins 5 to 2 for the only win reason.
            dialog.SetWinnerCommand.Execute(kerugi.WinReasonItems.Single());
            // The winner (blue) moves to the final's red side and the loser (red) to the bronze
            // fight's red side.
            Assert.Same(semifinal.TeamModelBlue, girls[7].TeamModelRed);
            Assert.Same(semifinal.TeamModelRed, girls[6].TeamModelRed);
            // The losing semifinalist is expected to have PlaceFrom 3.
            Assert.Equal(3, Place(kerugi, semifinal.TeamRed));
            kerugi.Save();

            var reopened = Open();
            // 4 boys' fights plus 8 girls' fights, all saved.
            Assert.Equal(12, reopened.Fights.Count);
            var final = reopened.Fights.Single(f => f.Id == girls[7].Id);
            // The final's link to the semifinal and its red team are read back from the database
            // after reopening.
            Assert.Equal(new[] { semifinal.Id, semifinal.TeamModelBlue.Id }, new[] { final.FightModelRed.Id, final.TeamModelRed.Id });
            Assert.Equal(3, Place(reopened, semifinal.TeamRed));

            // the boys' fights removed from their court and made again take numbers no other fight has
            reopened.EditFights();
            planner = (EditFightsViewModel)dialogs["editFightsDialog"].Shown;
            planner.SelectedCourtItem = planner.CourtItems[0];
            planner.SelectedDisciplineItem = reopened.DisciplineItems.Single(d => d.Title == "0-27kg");
            // Adding the boys' category to court 0 and then removing it takes its four fights
            // away.
            planner.AddCommand.Execute(null);
            planner.RemoveCommand.Execute(null);
            Assert.Equal(8, reopened.Fights.Count);
            Assert.True(Activities.Fight.ViewModel.FightCreationHandler.CreateFightsFromBrackets(reopened));
            // All twelve fights, old and recreated, have different numbers.
            Assert.Equal(12, reopened.Fights.Select(f => f.Num).Distinct().Count());
        }
    }

    /// <summary>
    /// The jobs every activity has, on the kerugi activity as the competition document opens it;
    /// the views' named services answered by the test.
    /// </summary>
    [Collection("Settings")]
    public class ActivityBaseTests : IDisposable
    {
        internal class Answers : IMessageBoxService
        {
            // No to the mat plan question, yes to every confirmation
            public MessageResult Show(string text, string caption, MessageButton button, MessageIcon icon, MessageResult defaultResult) =>
                caption == "Вопрос" ? MessageResult.No : MessageResult.Yes;
        }

        const ulong Kerugi = 0x10001;
        /// <summary>
        /// Each test instance gets its own folder, which Dispose deletes.
        /// </summary>
        readonly string _folder = Path.Combine(Path.GetTempPath(), "GaldeDexTests", Guid.NewGuid().ToString("N"));
        readonly DocumentViewModel _document;
        readonly Dialog _ages = new Dialog();
        readonly Dialog _disciplines = new Dialog();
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
            // Every test starts with one default win reason, 'по очкам'. Later tests expect it to
            // be the only one left, or the only id exported.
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
            new Dictionary<string, Dialog> { ["AgeDirectoryDialogService"] = _ages, ["SportDisciplineDirectoryDialogService"] = _disciplines }, ("MessageBoxService", new Answers()), ("ImportFileDialogService", _openFile));

        /// <summary>
        /// The discipline is changed in the dialog opened again on the activity's discipline.
        /// </summary>
        [Fact]
        public void AgesAndDisciplinesAreAddedAndChangedInTheDirectoryDialogs()
        {
            var activity = Open();
            activity.Directories[0].ItemCommand.Execute(null);
            // The ages dialog records the view model it was shown with; the test drives that view
            // model.
            var ages = (AgeDirectoryViewModel)_ages.Shown;

            ages.AddCommand.Execute(null);
            ages.SelectedItem.Name = "Юноши";
            ages.SelectedItem.AgeFrom = 12;
            ages.ApplyCommand.Execute(null);
            Assert.Equal("Юноши", _db.SelectScalar("SELECT [name] FROM [Age] WHERE [activity_id] = ? AND [agefrom] = 12", _activityId));
            Assert.Contains(ages.SelectedItem, activity.AgeItems);
            // Once applied, nothing is pending, so Apply cannot run again.
            Assert.False(ages.ApplyCommand.CanExecute(null));

            ages.SelectedItem.Name = "Кадеты";
            ages.ApplyCommand.Execute(null);
            // Renaming and applying again is expected to change the same age, not add a second
            // one.
            Assert.Equal("Кадеты", _db.SelectScalar("SELECT [name] FROM [Age] WHERE [activity_id] = ?", _activityId));

            activity.Directories[1].ItemCommand.Execute(null);
            var added = (SportDisciplineDirectoryViewModel)_disciplines.Shown;
            added.AddCommand.Execute(null);
            added.SelectedItem.Name = "до 30кг";
            added.ApplyCommand.Execute(null);
            // The dialog is opened a second time and must list the added discipline as its only
            // item.
            activity.Directories[1].ItemCommand.Execute(null);
            var disciplines = (SportDisciplineDirectoryViewModel)_disciplines.Shown;
            disciplines.Items.Single().Name = "до 32кг";
            disciplines.ApplyCommand.Execute(null);
            // Only the renamed discipline is in the table for this activity.
            Assert.Equal("до 32кг", _db.SelectScalar("SELECT [name] FROM [Discipline] WHERE [activity_id] = ?", _activityId));

            // requests imported after the discipline added by hand
            _openFile.Answer = ActivityBaseImportTests.KerugiDisciplines(_folder);
            ActivityBaseImportTests.ReferenceData(activity).Execute(null);
            _openFile.Answer = ActivityBaseImportTests.Requests(_folder, "requests.rqe", ActivityBaseImportTests.Request("1", "Иванов", "MALE", DateTime.Today.AddYears(-8)));
            activity.ImportFileCommand.Execute(null);
            // The reference data and the request import still work with the hand-made discipline
            // present.
            Assert.Equal(new[] { "Динамо: ИВАНОВ / 1" }, ActivityBaseImportTests.Teams(activity.Teams));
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
            // Cancels only while cancel is true, and only for 'нокаут'. The handler is attached
            // before Initialize.
            reasons.CancelDelete += (s, e) => e.Cancel = cancel && e.Items.Single().Name == "нокаут";
            reasons.Initialize();

            reasons.SelectedItem = reasons.Items.Single(r => r.Name == "нокаут");
            reasons.DeleteCommand.Execute(null);
            // The cancelled deletion leaves both reasons in the list.
            Assert.Equal(2, reasons.Items.Count);

            cancel = false;
            reasons.DeleteCommand.Execute(null);
            // The deletion reaches the table only on Apply.
            reasons.ApplyCommand.Execute(null);
            Assert.Equal(new[] { "по очкам" }, _db.Select("SELECT [name] FROM [WinReason] WHERE [activity_id] = ?", _activityId).Rows.Cast<DataRow>().Select(r => r[0]));
            // The activity's own list follows the table.
            Assert.Equal(new[] { "по очкам" }, activity.WinReasonItems.Select(w => w.Name));
        }

        /// <summary>
        /// The activity's teams as its requests brought them, with their names and athletes.
        /// </summary>
        [Fact]
        public void TheDataForTheSiteIsWrittenToTheRequestsFolder()
        {
            var activity = Open();
            _openFile.Answer = ActivityBaseImportTests.KerugiDisciplines(_folder);
            ActivityBaseImportTests.ReferenceData(activity).Execute(null);
            _openFile.Answer = ActivityBaseImportTests.Requests(_folder, "requests.rqe", ActivityBaseImportTests.Request("1", "Иванов", "MALE", DateTime.Today.AddYears(-8)),
                ActivityBaseImportTests.Request("2", "Петров", "MALE", DateTime.Today.AddYears(-9)), ActivityBaseImportTests.Request("3", "Сидорова", "FEMALE", DateTime.Today.AddYears(-9), team: "Спартак"));
            activity.ImportFileCommand.Execute(null);
            // The export goes to the requests folder under the activity id with the extension
            // .rqw. Any old file is removed first, so only this export can satisfy the checks.
            var file = Path.Combine(ServiceContainer.Default.GetService<IEnvironmentService>(EnvironmentService.ServiceName).RequestsDir, _activityId + ".rqw");
            if (File.Exists(file))
                File.Delete(file);

            activity.ExportDataSiteCommand.Execute(null);

            var data = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(file));
            File.Delete(file);
            // The one win reason exported is the default written in the constructor.
            Assert.Equal(new[] { Convert.ToInt64(_db.SelectScalar("SELECT [id] FROM [WinReason] WHERE [activity_id] = ?", _activityId)) }, data["winReason"].Select(t => (long)t));
            // The team numbers 7 and 3 are the ones Request gives Динамо and other teams.
            Assert.Equal(new[] { "7 Динамо: ИВАНОВ, ПЕТРОВ", "3 Спартак: СИДОРОВА" },
                data["teams"].Select(t => t["num"] + " " + t["name"] + ": " + string.Join(", ", t["athletes"].Select(a => (string)a["lastname"]))));
        }

        [Fact]
        public void TheDisciplineHeaderTakesTheEnteredTitleKeptWithTheActivityAndEscapeRestoresTheDefault()
        {
            var activity = Open();
            var defaultTitle = activity.SportDisciplineTitle;

            // An empty title is refused.
            Assert.False(activity.HeaderEnterCommand.CanExecute(""));
            activity.HeaderEnterCommand.Execute("Весовые категории");
            activity.Save();
            // The entered title is saved with the activity: a fresh view model opened from the
            // database shows it.
            Assert.Equal("Весовые категории", Open().SportDisciplineTitle);
            activity.HeaderEscapeCommand.Execute(null);
            // Escape acts on the first view model, which goes back to the default title it had at
            // opening.
            Assert.Equal(defaultTitle, activity.SportDisciplineTitle);
        }
    }
}
