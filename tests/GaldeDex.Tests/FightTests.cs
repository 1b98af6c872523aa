/*
 * Runs the fight activity view model end to end over a database built per test: the constructor
 * adds a kerugi activity with two disciplines, six one-sportsman teams and five fights. Each test
 * opens the activity through Competitions.Open, drives its commands and dialogs, and checks
 * fights, places and points, often after Save and a second Open to show they reached the database.
 * Dialogs and the message box are objects the test reads back: Open wires them in by service name,
 * and a dialog's Shown holds the view model the activity gave it. Rows a test adds go in before
 * its first Open, except in the refresh test, which checks that Refresh reads them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.Mvvm;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.Activities.Generic.ViewModel;
using GaldeDex.Activities.ViewModel;
using GaldeDex.Data;
using GaldeDex.Data.Model;
using GaldeDex.DataObjects.Model;
using GaldeDex.Model;
using GaldeDex.MVVM;
using GaldeDex.ViewModel;
using Xunit;

namespace GaldeDex.Tests
{
    /// <summary>
    /// The individual fight activity (kerugi) as ActivityService creates it for a competition
    /// document, on a database the test fills: four entrants in "до 30кг" with two semifinals, a
    /// bronze fight and a final, two entrants in "до 35кг" with one fight, each entrant a team of
    /// one sportsman of Москва or (the last) Тверь; the views' named services answered by the test.
    /// </summary>
    [Collection("Settings")]
    public class FightTests : IDisposable
    {
        /// <summary>
        /// Keeps the text of the last message shown, so a test can check what a failed check named;
        /// it answers OK to every message.
        /// </summary>
        class MessageBox : IMessageBoxService
        {
            public string Text;

            public MessageResult Show(string messageBoxText, string caption, MessageButton button, MessageIcon icon, MessageResult defaultResult)
            {
                Text = messageBoxText;
                return MessageResult.OK;
            }
        }

        /// <summary>
        /// The activity kind given to CreateActivity, from which the document opens the activity as
        /// the fight activity that Open casts to.
        /// </summary>
        const ulong Kerugi = 0x10001;

        /// <summary>
        /// A new folder for each test instance, since xUnit builds the class afresh for each test;
        /// Dispose deletes it with everything in it.
        /// </summary>
        readonly string _folder = Path.Combine(Path.GetTempPath(), "GaldeDexTests", Guid.NewGuid().ToString("N"));
        readonly DocumentViewModel _document = Competitions.NewDocument();
        readonly MessageBox _messageBox = new MessageBox();
        /// <summary>
        /// One recording dialog for each dialog service name the activity uses: a test reads Shown
        /// for the view model a command opened, or sets OnShow to act inside the dialog while it is
        /// shown.
        /// </summary>
        readonly Dictionary<string, Dialog> _dialogs = new[] { "editFightDialog", "editFightsDialog", "editSportsmanDialog", "searchDialog" }.ToDictionary(n => n, n => new Dialog());
        /// <summary>
        /// Answer holds the path the save or open dialog returns; the export and import test sets
        /// it before running a tool.
        /// </summary>
        readonly SaveDialog _saveDialog = new SaveDialog();
        readonly OpenDialog _openDialog = new OpenDialog();
        readonly SQLiteDB _db;
        readonly long _activityId;

        public FightTests()
        {
            Directory.CreateDirectory(_folder);
            _db = _document.DB;
            // The document's database is opened before any row is inserted.
            _db.QuietOpen(out _);
            _activityId = _db.CreateActivity(_document.Competition.Id.Value, "Кёруги", Kerugi, 1);
            // Discipline 1 is for men and 2 for women; the results test filters by sex F to get
            // discipline 2 alone.
            _db.Insert("INSERT INTO [Discipline] ([id], [activity_id], [name], [sex_id]) VALUES (1, ?, 'до 30кг', 'M'), (2, ?, 'до 35кг', 'F')", _activityId, _activityId);
            // Reason 1 is the default: processing gives a bye this reason, and Result uses it
            // unless given another.
            _db.Insert("INSERT INTO [WinReason] ([id], [activity_id], [name], [is_default]) VALUES (1, ?, 'по очкам', 1), (2, ?, 'нокаут', 0)", _activityId, _activityId);
            var names = new[] { "Иванов", "Петров", "Сидоров", "Козлов", "Смирнова", "Попова" };
            // Teams 1 to 4 enter discipline 1 and 5 and 6 discipline 2, each with its team number
            // as lot and one sportsman of the same id and surname; only team 6 is from Тверь.
            for (var team = 1; team <= 6; team++)
            {
                _db.Insert("INSERT INTO [Team] ([id], [num], [name], [is_active]) VALUES (?, ?, ?, 1)", team, team.ToString(), names[team - 1]);
                _db.Insert("INSERT INTO [team_activity] ([activity_id], [team_id]) VALUES (?, ?)", _activityId, team);
                _db.Insert("INSERT INTO [TeamDiscipline] ([team_id], [discipline_id], [lot]) VALUES (?, ?, ?)", team, team <= 4 ? 1 : 2, team);
                _db.Insert("INSERT INTO [Sportsman] ([id], [activity_id], [surname], [firstname], [birthdate], [region]) VALUES (?, ?, ?, 'Анна', '2015-04-01', ?)", team, _activityId, names[team - 1], team == 6 ? "Тверь" : "Москва");
                _db.Insert("INSERT INTO [sportsman_team] ([team_id], [sportsman_id]) VALUES (?, ?)", team, team);
            }
            // semifinals 1 and 2, the bronze fight 3 of their losers, the final 4 of their winners
            Fight(1, 1, 1, 2, null, null, 2, false, "1");
            Fight(2, 1, 3, 4, null, null, 2, false, "2");
            Fight(3, 1, null, null, 1, 2, 1, true, "3");
            Fight(4, 1, null, null, 1, 2, 1, false, "4");
            // Fight 5 is the whole of discipline 2: Смирнова (5) on blue against Попова (6) on
            // red.
            Fight(5, 2, 5, 6, null, null, 1, false, "5");
        }

        public void Dispose()
        {
            _db.Dispose();
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Adds a fight row: blue and red name the teams of a fight with fixed entrants, fightBlue
        /// and fightRed the fights whose results feed it; denominator is 2 for the semifinals, 1
        /// for the final and bronze fight and 4 for the quarterfinals here, and thirdPlace marks
        /// the bronze fight.
        /// </summary>
        void Fight(long id, long discipline, long? blue, long? red, long? fightBlue, long? fightRed, int denominator, bool thirdPlace, string num) =>
            Competitions.InsertFight(_db, _activityId, id, discipline, blue, red, fightBlue, fightRed, 1, denominator, num, thirdPlace);

        /// <summary>
        /// The activity as the document opens it: ActivityService makes it for its kind, the
        /// document is its parent, and its view's services are the test's.
        /// </summary>
        FightActivityViewModel Open() => Competitions.Open<FightActivityViewModel>(_document, _activityId, _dialogs,
            ("MessageBoxService", _messageBox), ("ExportFileDialogService", _saveDialog), ("ImportFileDialogService", _openDialog));

        /// <summary>
        /// Single throws when the id is missing or repeated, which fails the test at once.
        /// </summary>
        static IFightModel Fight(FightActivityViewModel activity, long id) => activity.Fights.Single(f => f.Id == id);

        /// <summary>
        /// The entrant's one TeamDiscipline, which holds its places and points; every team in this
        /// class has exactly one.
        /// </summary>
        static ITeamDisciplineModel Entry(FightActivityViewModel activity, long team) => activity.Teams.Single(t => t.Id == team).TeamDisciplines.Single();

        [Fact]
        public void FightsAreLoadedWithTheirTeamsAndFeedingFightsAndSavedBack()
        {
            var activity = Open();

            Assert.Equal(5, activity.Fights.Count);
            // Fight 4 is fed on blue by fight 1, so the loaded final links to the very fight
            // object in the list.
            var final = Fight(activity, 4);
            Assert.Same(Fight(activity, 1), final.FightModelBlue);
            Assert.Equal("Иванов", Fight(activity, 1).TeamModelBlue.Name);

            // The changes to fight 5 must survive Save and a new Open, and the reopened activity
            // must still have five fights.
            Fight(activity, 5).Court = 1;
            Fight(activity, 5).ScoreBlue = 7;
            activity.Save();

            var reopened = Open();
            Assert.Equal(1, Fight(reopened, 5).Court);
            Assert.Equal(7, Fight(reopened, 5).ScoreBlue);
            Assert.Equal(5, reopened.Fights.Count);
        }

        /// <summary>
        /// The points table of kerugi: places 1, 2 and 3, and one point a win.
        /// </summary>
        static void Points(FightActivityViewModel activity)
        {
            // Whatever table the activity had is replaced; a place with no entry, such as fourth,
            // earns only its win points.
            var points = activity.Activity.ActivityString.ActivityItem.Points;
            points.Clear();
            points.Add(new ActivityPoint { Place = 1, Value = 10 });
            points.Add(new ActivityPoint { Place = 2, Value = 7 });
            points.Add(new ActivityPoint { Place = 3, Value = 5 });
            points.WinPoints = 1;
        }

        /// <summary>
        /// The fight dialog as the activity opens it for the fight.
        /// </summary>
        EditFightViewModel EditFight(FightActivityViewModel activity, long id)
        {
            activity.EditFight(Fight(activity, id), Fight(activity, id));
            return (EditFightViewModel)_dialogs["editFightDialog"].Shown;
        }

        /// <summary>
        /// The result of a fight entered in its dialog: the scores, then the win reason.
        /// </summary>
        void Result(FightActivityViewModel activity, long id, int blue, int red, long winReason = 1)
        {
            // Scores are entered first, since a win reason can only be set once they differ, as
            // the tied test shows.
            var dialog = EditFight(activity, id);
            dialog.ChangeBlueScoreCommand.Execute(blue.ToString());
            dialog.ChangeRedScoreCommand.Execute(red.ToString());
            dialog.SetWinnerCommand.Execute(activity.WinReasonItems.Single(w => w.Id == winReason));
        }

        [Fact]
        public void ResultOfAFinalEnteredInTheFightDialogGivesPlacesOneAndTwoAndTheirPoints()
        {
            var activity = Open();
            Points(activity);

            // Fight 5 ends 3 to 8, so red, Попова, wins, with reason 2, нокаут.
            Result(activity, 5, 3, 8, 2);

            var fight = Fight(activity, 5);
            Assert.Equal(new int?[] { 3, 8 }, new[] { fight.ScoreBlue, fight.ScoreRed });
            Assert.Equal("Попова", fight.WinnerTeamModel.Name);
            Assert.Equal("нокаут", fight.WinReasonModel.Name);
            Assert.True(fight.IsDone && fight.RedWon);
            // Попова: place 1 gives 10 and her one win 1 more, 11; Смирнова: place 2 gives 7 and
            // she has no win, 7.
            Assert.Equal(new[] { 1, 1, 11.0 }, new[] { Entry(activity, 6).PlaceFrom, Entry(activity, 6).PlaceTo, Entry(activity, 6).Points });
            Assert.Equal(new[] { 2, 2, 7.0 }, new[] { Entry(activity, 5).PlaceFrom, Entry(activity, 5).PlaceTo, Entry(activity, 5).Points });

            // Places, points, winner and reason must all be read back the same after Save and a
            // new Open.
            activity.Save();
            var reopened = Open();
            Assert.Equal(1, Entry(reopened, 6).PlaceFrom);
            Assert.Equal(11.0, Entry(reopened, 6).Points);
            Assert.Equal("Попова", Fight(reopened, 5).WinnerTeamModel.Name);
            Assert.Equal("нокаут", Fight(reopened, 5).WinReasonModel.Name);
        }

        [Fact]
        public void TiedScoresGiveNoWinnerAndOnlyAnUnfinishedFightIsCleared()
        {
            var activity = Open();
            var dialog = EditFight(activity, 5);
            dialog.ChangeBlueScoreCommand.Execute("4");
            dialog.ChangeRedScoreCommand.Execute("4");
            // With equal scores no winner can be set.
            Assert.False(dialog.SetWinnerCommand.CanExecute(activity.WinReasonItems[0]));

            // Clear empties the scores of a fight that has no result yet.
            dialog.ClearCommand.Execute(null);
            Assert.Null(Fight(activity, 5).ScoreBlue);

            dialog.ChangeBlueScoreCommand.Execute("4");
            dialog.ChangeRedScoreCommand.Execute("5");
            // Now 4 to 5 gives red, Попова, the fight and with it place 1.
            dialog.SetWinnerCommand.Execute(activity.WinReasonItems[0]);
            Assert.Equal(1, Entry(activity, 6).PlaceFrom);
            // A decided fight can no longer be cleared, and its winning red side shows as Gold.
            Assert.False(dialog.ClearCommand.CanExecute(null));
            Assert.Equal("Gold", dialog.ColorRed);
        }

        [Fact]
        public void SemifinalWinnersGoToTheFinalAndLosersToTheBronzeFightWhichPlacesThirdAndFourth()
        {
            var activity = Open();
            Points(activity);
            // Fight 1: Иванов (1) beats Петров (2) 5 to 2 on blue; fight 2: Козлов (4) beats
            // Сидоров (3) 6 to 1 on red.
            Result(activity, 1, 5, 2);
            Result(activity, 2, 1, 6);
            // The final takes both winners and the bronze fight both losers, each on the side its
            // feeding fight has: fight 1 feeds blue, fight 2 red.
            Assert.Equal(new[] { "Иванов", "Козлов" }, new[] { Fight(activity, 4).TeamModelBlue.Name, Fight(activity, 4).TeamModelRed.Name });
            Assert.Equal(new[] { "Петров", "Сидоров" }, new[] { Fight(activity, 3).TeamModelBlue.Name, Fight(activity, 3).TeamModelRed.Name });

            // Сидоров wins bronze 3 to 2 on red, and Иванов the final 9 to 1.
            Result(activity, 3, 2, 3);
            Result(activity, 4, 9, 1);

            // Иванов won his semifinal and the final, Козлов his semifinal; Сидоров won bronze
            Assert.Equal(new[] { 1, 2, 3, 4 }, new long[] { 1, 4, 3, 2 }.Select(t => Entry(activity, t).PlaceFrom));
            // With the Points table: Иванов 10 plus 2 wins is 12, Козлов 7 plus 1 is 8, Сидоров 5
            // plus 1 is 6, and Петров, fourth with no entry and no win, has 0.
            Assert.Equal(new[] { 12.0, 8.0, 6.0, 0.0 }, new long[] { 1, 4, 3, 2 }.Select(t => Entry(activity, t).Points));
        }

        [Fact]
        public void QuarterfinalLosersArePlacedByThePlaceOfTheirWinner()
        {
            // Teams 7 to 10 join discipline 1, and quarterfinals 11 to 14 pair team 1 with 7, 2
            // with 8, 3 with 9 and 4 with 10; the semifinals still name their teams directly.
            for (var team = 7; team <= 10; team++)
            {
                _db.Insert("INSERT INTO [Team] ([id], [num], [name], [is_active]) VALUES (?, ?, ?, 1)", team, team.ToString(), "Участник " + team);
                _db.Insert("INSERT INTO [team_activity] ([activity_id], [team_id]) VALUES (?, ?)", _activityId, team);
                _db.Insert("INSERT INTO [TeamDiscipline] ([team_id], [discipline_id], [lot]) VALUES (?, 1, ?)", team, team);
                Fight(team + 4, 1, team - 6, team, null, null, 4, false, (team + 4).ToString());
            }
            var activity = Open();
            foreach (var quarterfinal in new long[] { 11, 12, 13, 14 })
                Result(activity, quarterfinal, 3, 1);
            Result(activity, 1, 5, 2);
            Result(activity, 2, 1, 6);
            Result(activity, 3, 2, 3);
            Result(activity, 4, 9, 1);

            // the losers to the champion, the runner-up, the bronze winner and the fourth
            Assert.Equal(new[] { 5, 6, 7, 8 }, new long[] { 7, 10, 9, 8 }.Select(t => Entry(activity, t).PlaceFrom));
        }

        [Fact]
        public void ProcessingGivesAByeItsWinnerAndMarksAFightFedByOneFightInactive()
        {
            // Fight 6 has Смирнова alone on blue, and fight 7 is fed by fight 6 alone.
            Fight(6, 2, 5, null, null, null, 2, false, "6");
            Fight(7, 2, null, null, 6, null, 1, false, "7");
            var activity = Open();

            // The third tool runs the processing checked here.
            activity.Tools[2].ItemCommand.Execute(null);

            // The bye goes to its only entrant with the default reason and a blue score above red
            // and becomes inactive; fight 7, with one feeding fight, is inactive too, while fight
            // 5 keeps no winner and stays active.
            var bye = Fight(activity, 6);
            Assert.Equal("Смирнова", bye.WinnerTeamModel.Name);
            Assert.True(bye.IsDone);
            Assert.False(bye.IsActive);
            Assert.Equal("по очкам", bye.WinReasonModel.Name);
            Assert.True(bye.ScoreBlue > bye.ScoreRed);
            Assert.False(Fight(activity, 7).IsActive);
            Assert.Null(Fight(activity, 5).WinnerTeamModel);
            Assert.True(Fight(activity, 5).IsActive);
        }

        [Fact]
        public void FightsExportedToArbitrAndImportedAgainKeepTheirDisciplinesScoresWinnersWinReasonsAndByes()
        {
            // A processed bye puts an inactive, decided fight into the export as well.
            Fight(6, 2, 5, null, null, null, 2, false, "6");
            var activity = Open();
            activity.Tools[2].ItemCommand.Execute(null);
            Result(activity, 1, 5, 2);
            Result(activity, 5, 1, 4, 2);
            // The save dialog answers with a file in the test folder; the first tool exports to
            // it, and the file must hold the discipline name.
            _saveDialog.Answer = Path.Combine(_folder, "arbitr.xml");
            activity.Tools[0].ItemCommand.Execute(null);
            Assert.Contains("до 35кг", File.ReadAllText(_saveDialog.Answer));

            // A second activity over the same, unsaved database starts with no results, as fight 1
            // shows, and the second tool imports the file chosen in the open dialog.
            var other = Open();
            Assert.Null(Fight(other, 1).WinnerTeamModel);
            _openDialog.Answer = _saveDialog.Answer;
            other.Tools[1].ItemCommand.Execute(null);

            Assert.Equal(new int?[] { 5, 2 }, new[] { Fight(other, 1).ScoreBlue, Fight(other, 1).ScoreRed });
            Assert.Equal("Иванов", Fight(other, 1).WinnerTeamModel.Name);
            Assert.Equal(new[] { "Попова", "нокаут" }, new[] { Fight(other, 5).WinnerTeamModel.Name, Fight(other, 5).WinReasonModel.Name });
            Assert.Equal(new[] { "Смирнова", "по очкам" }, new[] { Fight(other, 6).WinnerTeamModel.Name, Fight(other, 6).WinReasonModel.Name });
            Assert.False(Fight(other, 6).IsActive);
            // Fight 2 had no result and stays empty, and Смирнова's second place is ranked again
            // from the imported fight 5.
            Assert.Null(Fight(other, 2).ScoreBlue);
            Assert.Equal(2, Entry(other, 5).PlaceFrom);
        }

        [Fact]
        public void FightsArePlannedOnlyWhenEveryEntrantIsDrawnAndTheCheckNamesTheDiscipline()
        {
            // Team 5 loses its lot, so discipline 2 is no longer fully drawn.
            _db.Query("UPDATE [TeamDiscipline] SET [lot] = NULL WHERE [team_id] = 5");
            var activity = Open();

            // Planning must stop with a message holding only the discipline name and must not show
            // the fights dialog.
            activity.EditFights();

            Assert.Equal("до 35кг", _messageBox.Text);
            Assert.Null(_dialogs["editFightsDialog"].Shown);
        }

        [Fact]
        public void AnEntrantWithNoFightFailsTheCheckOfItsDiscipline()
        {
            // Without fight 2, teams 3 and 4 have no fight in discipline 1.
            _db.Query("DELETE FROM [Fight] WHERE [id] = 2");
            var activity = Open();

            // CheckSortition passes the failing disciplines to its callback, here only до 30кг;
            // CheckFights on discipline 2's entries, which still have fight 5, passes.
            Assert.False(activity.CheckSortition(errors => Assert.Equal(new[] { "до 30кг" }, errors.Select(d => d.Name))));
            Assert.True(activity.CheckFights(Entries(activity, 2), activity.SportDisciplineItems.Single(d => d.Id == 2)));
        }

        /// <summary>
        /// All entries of one discipline, gathered over every team.
        /// </summary>
        static IEnumerable<ITeamDisciplineModel> Entries(FightActivityViewModel activity, long discipline) =>
            activity.Teams.SelectMany(t => t.TeamDisciplines).Where(td => td.DisciplineId == discipline).ToList();

        [Fact]
        public void ARemovedFightLeavesTheActivityWhichRanksItsDisciplineAgain()
        {
            var activity = Open();
            Result(activity, 1, 5, 2);
            Result(activity, 2, 1, 6);
            Result(activity, 3, 2, 3);
            Result(activity, 4, 9, 1);

            // The bronze fight is removed after all four results are in, and the activity is
            // saved.
            activity.RemoveFights(new List<IFightModel> { Fight(activity, 3) });
            activity.Save();

            // without the bronze fight its two semifinal losers share third place
            Assert.Equal(new[] { 1, 2, 3, 3 }, new long[] { 1, 4, 2, 3 }.Select(t => Entry(activity, t).PlaceFrom));
            // Only fight 3 is gone from the database when the activity opens again.
            Assert.Equal(new long?[] { 1, 2, 4, 5 }, Open().Fights.Select(f => f.Id).OrderBy(i => i));
        }

        [Fact]
        public void FightsDialogPlansADisciplinesFightsOnACourtOfTheChosenDays()
        {
            var activity = Open();
            // With four courts and six days the dialog is expected to offer three days, and on the
            // second of them only the last two courts.
            activity.Attributes.CourtCount = 4;
            activity.Attributes.DayCount = 6;
            activity.EditFights();
            var dialog = (EditFightsViewModel)_dialogs["editFightsDialog"].Shown;
            Assert.Equal(3, dialog.DayItems.Count);

            dialog.SelectedDayItem = dialog.DayItems[1];
            Assert.Equal(new[] { false, false, true, true }, dialog.CourtItems.Select(c => c.IsEnabled));
            // Discipline 1 goes to the fourth court of the second day, and the plan is saved.
            dialog.SelectedCourtItem = dialog.CourtItems[3];
            dialog.SelectedDisciplineItem = activity.DisciplineItems.Single(d => d.Title == "до 30кг");
            dialog.AddCommand.Execute(null);
            activity.Save();

            var reopened = Open();
            // The test expects each of discipline 1's four fights stored with day 3 and court 3,
            // fight 5 left at day 1 and court 0, and the court item counting the four fights.
            Assert.All(reopened.Fights.Where(f => f.DisciplineId == 1), f => Assert.Equal(new[] { 3, 3 }, new[] { f.Day, f.Court }));
            Assert.Equal(new[] { 1, 0 }, new[] { Fight(reopened, 5).Day, Fight(reopened, 5).Court });
            Assert.Equal(4, dialog.CourtItems[3].FightCount);
        }

        [Fact]
        public void OnASingleCourtTheFightsDialogPlansADisciplineAndRemovesItsFights()
        {
            var activity = Open();
            activity.Attributes.CourtCount = 1;
            activity.Attributes.DayCount = 2;
            activity.EditFights();
            var dialog = (EditFightsViewModel)_dialogs["editFightsDialog"].Shown;

            dialog.SelectedCourtItem = dialog.CourtItems.Single();
            dialog.SelectedDisciplineItem = activity.DisciplineItems.Single(d => d.Title == "до 30кг");
            // Add then Remove on the only court leaves it with no discipline and takes discipline
            // 1's fights out of the activity, so only fight 5 is left.
            dialog.AddCommand.Execute(null);
            dialog.RemoveCommand.Execute(null);

            Assert.Empty(dialog.CourtItems.Single().DisciplineItems);
            Assert.Equal(new long?[] { 5 }, activity.Fights.Select(f => f.Id));
        }

        [Fact]
        public void ResultsOfTheWomensDisciplinesListTheirRankingInPlaceOrder()
        {
            var activity = Open();
            Points(activity);
            // Попова beats Смирнова 4 to 1 in fight 5; fight 1 is a men's fight and must not reach
            // the women's list.
            Result(activity, 5, 1, 4);
            Result(activity, 1, 5, 2);
            // The results view model takes the activity as its parent before any command runs.
            var results = new Activities.Fight.ViewModel.ResultsViewModel();
            results.SetParentViewModel(activity);

            results.ClickSexCommand.Execute(new SexModel { Id = "F" });

            Assert.Equal(new[] { "Попова", "Смирнова" }, results.Results.Select(r => r.TeamModel.Name));
            Assert.Equal(new[] { "1", "2" }, results.Results.Select(r => r.Place));
            // Points as in the final test: 10 plus 1 win is 11 for first place, 7 for second.
            Assert.Equal(new[] { 11, 7 }, results.Results.Select(r => r.Points));
            // by team: each entrant is a team of its own
            Assert.Equal(new[] { "Попова", "Смирнова" }, results.CommandResults.Select(c => c.Title));
            Assert.Equal(new[] { 11, 7 }, results.CommandResults.Select(c => c.PointsF));
        }

        [Fact]
        public void RefreshReadsTheFightsAgainIntoTheirDisciplinesAndTheReferenceLists()
        {
            var activity = Open();
            Assert.Equal(new[] { "по очкам", "нокаут" }, activity.WinReasonItems.Select(w => w.Name));
            // A sixth fight in discipline 2 and a third win reason are inserted after the activity
            // is open, so only Refresh can bring them in.
            Fight(6, 2, 6, 5, null, null, 1, false, "6");
            _db.Insert("INSERT INTO [WinReason] ([activity_id], [name]) VALUES (?, 'дисквалификация')", _activityId);

            activity.RefreshCommand.Execute(null);
            Assert.Equal(6, activity.Fights.Count);
            Assert.Equal(2, activity.DisciplineItems.Single(d => d.Title == "до 35кг").Fights.Count);
            Assert.Equal(new[] { "по очкам", "нокаут", "дисквалификация" }, activity.WinReasonItems.Select(w => w.Name));
        }

        [Fact]
        public void SportsmanEditedInHisDialogIsInTheDatabaseAfterSave()
        {
            var activity = Open();
            // The team is edited as a clone of team 5, with the original passed by reference to
            // EditTeam.
            var original = activity.Teams.Single(t => t.Id == 5);
            var copy = (ITeamModel<TeamAttributeModel, SportsmanAttributeModel>)((DataObjects.ICloneable<ITeamModel<TeamAttributeModel, SportsmanAttributeModel>>)original).Clone();
            // OnShow acts while the dialog is shown: the title ends with a space, Apply is refused
            // while the first name is null, and Мария is then applied.
            _dialogs["editSportsmanDialog"].OnShow = viewModel =>
            {
                var dialog = (Activities.Fight.ViewModel.EditSportsmanViewModel)viewModel;
                Assert.Equal("Смирнова Анна ", dialog.Title);
                dialog.Model.Firstname = null;
                Assert.False(dialog.ApplyCommand.CanExecute(null));
                dialog.Model.Firstname = "Мария";
                dialog.ApplyCommand.Execute(null);
            };

            activity.EditTeam(copy, ref original, false);
            // An unsaved change marks the title with an asterisk, which Save removes after writing
            // the name.
            Assert.Equal("Кёруги*", activity.Title);
            activity.Save();

            Assert.Equal("Мария", (string)_db.SelectScalar("SELECT [firstname] FROM [Sportsman] WHERE [id] = 5"));
            Assert.Equal("Кёруги", activity.Title);
        }

        [Fact]
        public void SportsmanPickedInTheSearchOpensHisEntrysEditDialog()
        {
            // the last entry's second sportsman
            _db.Insert("INSERT INTO [Sportsman] ([id], [activity_id], [surname], [firstname], [birthdate]) VALUES (7, ?, 'Волкова', 'Вера', '2015-04-01')", _activityId);
            _db.Insert("INSERT INTO [sportsman_team] ([team_id], [sportsman_id]) VALUES (6, 7)");
            var activity = Open();

            activity.SearchCommand.Execute(null);
            var search = (SearchViewModel)_dialogs["searchDialog"].Shown;
            // Seven sportsmen can be found, the added one last, its title starting with a space.
            Assert.Equal(7, search.SearchItems.Count);
            Assert.Equal(" Вера", search.SearchItems[6].Title);
            search.SelectedSearchItem = search.SearchItems[6];
            search.SelectCommand.Execute(null);

            var dialog = (Activities.Fight.ViewModel.EditSportsmanViewModel)_dialogs["editSportsmanDialog"].Shown;
            Assert.Equal("Волкова", dialog.Model.Surname);
            // The edit dialog gets a team object other than the activity's own team 6.
            Assert.NotSame(activity.Teams.Single(t => t.Id == 6), dialog.Team);
        }

        [Fact]
        public void ChangedCompetitionAttributesAreSavedWithTheActivityAndReadWhenItOpensAgain()
        {
            var activity = Open();
            // A new document is expected to have two courts; a change marks the title with an
            // asterisk.
            Assert.Equal(2, activity.Attributes.CourtCount);
            activity.Attributes.CourtCount = 3;
            Assert.EndsWith("*", (string)activity.Title);
            activity.Attributes.NumberingType = DataObjects.NumberingType.CourtNumber;
            activity.Save();

            var reopened = Open();
            Assert.Equal(3, reopened.Attributes.CourtCount);
            Assert.Equal(DataObjects.NumberingType.CourtNumber, reopened.Attributes.NumberingType);
            // FightBreak, never set, reads back as null.
            Assert.Null(reopened.Attributes.FightBreak);
        }
    }
}
