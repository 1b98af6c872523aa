/*
 * Builds a throwaway SQLite competition database in its own temp folder, then drives the attempt
 * activity's view models against it: the draw and its check, clearing lots, saving attempt points,
 * editing a sportsman, placing results, filtering by location and validating points. Most tests go
 * through Open, which packs the database into a zip that a document loads, so assertions read back
 * through the activity's own document database. The errors dialog and message box are replaced by
 * recording fakes, so tests can inspect what would have been shown. Each instance gets a fresh
 * file, and Dispose closes it before deleting its folder.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using DevExpress.Mvvm;
using GaldeDex.Activities.Attempt.Model;
using GaldeDex.Activities.Attempt.ViewModel;
using GaldeDex.Activities.ViewModel;
using GaldeDex.Data;
using GaldeDex.DataObjects.Model;
using GaldeDex.Helpers;
using GaldeDex.Model;
using GaldeDex.Services;
using GaldeDex.ViewModel;
using Xunit;

namespace GaldeDex.Tests
{
    /// <summary>
    /// The attempt activities' jobs (the draw, its check, attempt scores) on a competition database
    /// the test fills: two disciplines, four teams in the first and two in the second.
    /// </summary>
    public class AttemptTests : IDisposable
    {
        /// <summary>
        /// Fake message box service: it counts each call in Shown and always answers OK, so flows
        /// that ask the user carry on.
        /// </summary>
        class MessageBox : IMessageBoxService
        {
            public int Shown;

            public MessageResult Show(string messageBoxText, string caption, MessageButton button, MessageIcon icon, MessageResult defaultResult)
            {
                Shown++;
                return MessageResult.OK;
            }
        }

        readonly MessageBox _messageBox = new MessageBox();
        /// <summary>
        /// Registered as errorsDialog in Open; tests cast its Shown to ErrorsViewModel to see which
        /// disciplines a check reported, and set it to null to learn whether a later check shows
        /// anything.
        /// </summary>
        readonly Dialog _errors = new Dialog();
        /// <summary>
        /// A new GUID folder per instance keeps runs from sharing a file; it also holds the zip
        /// Open writes, so one folder delete removes both.
        /// </summary>
        readonly string _file = Path.Combine(Path.GetTempPath(), "GaldeDexTests", Guid.NewGuid().ToString(), "competition.db");
        readonly SQLiteDB _db;
        const long ActivityId = 1;

        /// <summary>
        /// Seeds two disciplines, both with valueto 10. Teams 1 to 4 are in discipline 1 with no
        /// lot, and teams 5 and 6 are in discipline 2, both with lot 7, so discipline 2 starts with
        /// a repeated lot. Team 1 has two undone attempts at 0 points in discipline 1.
        /// </summary>
        public AttemptTests()
        {
            // With pooling off, disposing the database leaves no pooled connection holding the
            // file when Dispose deletes its folder.
            _db = new SQLiteDB(new SQLiteConnectionStringBuilder { DataSource = _file, Pooling = false }.ConnectionString);
            _db.Insert("INSERT INTO [Competition] ([id], [name]) VALUES (1, 'Кубок')");
            _db.Insert("INSERT INTO [Activity] ([id], [competition_id], [name], [type]) VALUES (?, 1, ?, ?)", ActivityId, "Хьён", 0x010003);
            _db.Insert("INSERT INTO [Discipline] ([id], [activity_id], [name], [valueto]) VALUES (1, ?, 'Личный', 10), (2, ?, 'Парный', 10)", ActivityId, ActivityId);
            for (var team = 1; team <= 6; team++)
            {
                _db.Insert("INSERT INTO [Team] ([id], [num], [name], [is_active]) VALUES (?, ?, ?, 1)", team, team.ToString(), "Команда " + team);
                _db.Insert("INSERT INTO [team_activity] ([activity_id], [team_id]) VALUES (?, ?)", ActivityId, team);
                // The cast to object lets the conditional mix null and 7.
                _db.Insert("INSERT INTO [TeamDiscipline] ([team_id], [discipline_id], [lot]) VALUES (?, ?, ?)", team, team <= 4 ? 1 : 2, team <= 4 ? null : (object)7);
            }
            _db.Insert("INSERT INTO [Attempt] ([activity_id], [sport_discipline_id], [team_id], [num], [points], [is_done]) VALUES (?, 1, 1, 1, 0, 0), (?, 1, 1, 2, 0, 0)", ActivityId, ActivityId);
        }

        public void Dispose()
        {
            // Closed first, since the delete below removes the database file.
            _db.Dispose();
            Directory.Delete(Path.GetDirectoryName(_file), true);
        }

        /// <summary>
        /// Reads straight from the test's connection, for the validation test, which needs no
        /// document.
        /// </summary>
        List<ITeamDisciplineModel> Load() => _db.GetTeamDisciplineModels(ActivityId);

        /// <summary>
        /// The test's competition as a competition file, opened as its document opens an activity:
        /// the document reads its competition, ActivityService makes the hyeong activity, the
        /// document is its parent, its view's errors dialog and message box are the test's, and it
        /// refreshes.
        /// </summary>
        AttemptActivityViewModel Open()
        {
            var zip = Path.Combine(Path.GetDirectoryName(_file), "competition.zip");
            // Written before zipping, or the packed copy would lack this row naming its own file
            // and zip path.
            _db.Insert("INSERT INTO [Info] ([FileName], [FilePath]) VALUES (?, ?)", "competition", zip);
            using (var file = new Ionic.Zip.ZipFile())
            {
                // An empty archive path puts competition.db at the zip root.
                file.AddFile(_file, "");
                file.Save(zip);
            }
            var documentFile = new DocumentFileModel(zip);
            var document = new DocumentViewModel { DocumentFile = documentFile };
            documentFile.Initialize();
            document.Competition = document.DB.GetCompetitionModel();
            // Single fails unless exactly the one seeded activity is read; the cast fails if the
            // service makes another view model type.
            var activity = (AttemptActivityViewModel)new ActivityService().CreateActivityViewModel(document.DB.GetActivityModels(1).Single());
            ((ISupportParentViewModel)activity).ParentViewModel = document;
            ((ISupportServices)activity).ServiceContainer.RegisterService("errorsDialog", _errors);
            ((ISupportServices)activity).ServiceContainer.RegisterService("MessageBoxService", _messageBox);
            // Runs last, once the parent and both fake services are in place.
            activity.RefreshCommand.Execute(null);
            return activity;
        }

        /// <summary>
        /// Builds an in-memory discipline, e.g. id 1 titled "D1".
        /// </summary>
        static DisciplineModel Discipline(long id) => new DisciplineModel { Id = id, Title = "D" + id };

        /// <summary>
        /// Starts with six entries and discipline 1 active. Sort on the active discipline gives
        /// lots 1 to 4 there and leaves discipline 2's seeded 7s; sort-all then gives discipline 2
        /// lots 1 and 2, and the check passes.
        /// </summary>
        [Fact]
        public void DrawOfOneDisciplineGivesItsTeamsDistinctLotsFromOneAndDrawOfAllDoesEveryDiscipline()
        {
            var activity = Open();
            var sortition = (SortitionViewModel)activity.SortitionViewModel;
            Assert.Equal(6, sortition.TeamDisciplines.Count);
            Assert.Equal(1, sortition.ActiveSportDisciplineItem.Id);

            sortition.SortCommand.Execute(null);
            // Read through the document's database, the one the view models write to.
            var saved = activity.Document.DB.GetTeamDisciplineModels(ActivityId);
            Assert.Equal(new int?[] { 1, 2, 3, 4 }, saved.Where(td => td.DisciplineId == 1).Select(td => td.Lot).OrderBy(l => l));
            Assert.All(saved.Where(td => td.DisciplineId == 2), td => Assert.Equal(7, td.Lot));

            sortition.SortAllCommand.Execute(null);
            // Refreshed so Teams holds the lots that sort-all wrote.
            activity.RefreshCommand.Execute(null);
            // The callback fails the test if it gets any error, and the check must return true.
            Assert.True(activity.CheckSortition(errors => Assert.Empty(errors)));
            Assert.Equal(new int?[] { 1, 2 }, activity.Teams.SelectMany(t => t.TeamDisciplines).Where(td => td.DisciplineId == 2).Select(td => td.Lot).OrderBy(l => l));
        }

        [Fact]
        public void ClearedLotsAreWrittenEmptyAndTheCheckListsTheirDisciplineWhosePickIsMadeActive()
        {
            var activity = Open();
            var sortition = (SortitionViewModel)activity.SortitionViewModel;
            var paired = activity.SportDisciplineItems.Single(d => d.Id == 2);
            sortition.SortAllCommand.Execute(null);

            // After sort-all, discipline 2 is picked and its lots cleared, then discipline 1 is
            // picked before the check. So the check must flag discipline 2 even though it is not
            // active, and choosing it in the errors dialog makes it active again.
            sortition.ClickSportDisciplineCommand.Execute(paired);
            sortition.ClearSortitionCommand.Execute(null);
            sortition.ClickSportDisciplineCommand.Execute(activity.SportDisciplineItems.Single(d => d.Id == 1));
            sortition.CheckSortitionCommand.Execute(null);

            Assert.All(activity.Document.DB.GetTeamDisciplineModels(ActivityId).Where(td => td.DisciplineId == 2), td => Assert.Null(td.Lot));
            Assert.Equal(100, paired.Error);
            var errors = (ErrorsViewModel)_errors.Shown;
            Assert.Equal(new[] { "Парный" }, errors.Options.Select(o => o.Title));
            errors.SelectedOption = errors.Options.Single();
            errors.SelectCommand.Execute(null);
            Assert.Same(paired, sortition.ActiveSportDisciplineItem);
        }

        [Fact]
        public void PointsEnteredForAnAttemptAreSavedAndReadBack()
        {
            var activity = Open();
            var entry = activity.Teams.Single(t => t.Id == 1).TeamDisciplines.Single();
            // The row wraps team 1's two seeded attempts; its matrix cells write through to them.
            var row = new AttemptRow(entry, activity.Attempts.Where(a => a.TeamId == 1 && a.DisciplineId == 1));

            row.AttemptMatrix[0].Points = 8.5;
            // 11 is above valueto 10, so the second attempt keeps 0 and stays undone, while the
            // first is marked done once saved.
            row.AttemptMatrix[1].Points = 11;
            activity.Save();
            activity.RefreshCommand.Execute(null);

            Assert.Equal(new[] { 8.5, 0 }, activity.Attempts.OrderBy(a => a.Num).Select(a => a.Points));
            // The raw column is checked too, through Convert, since the scalar comes back as
            // whatever type SQLite returns.
            Assert.Equal(8.5, Convert.ToDouble(activity.Document.DB.SelectScalar("SELECT [points] FROM [Attempt] WHERE [num] = 1")));
            Assert.Equal(new[] { true, false }, activity.Attempts.OrderBy(a => a.Num).Select(a => a.IsDone));
        }

        [Fact]
        public void SportsmanOpenedFromTheSportsmenPageIsWrittenBackWithOtherDisciplines()
        {
            var activity = Open();
            // A separate recording dialog under editSportsmanDialog captures the edit view model
            // the page opens.
            var dialogs = new Dialog();
            ((ISupportServices)activity).ServiceContainer.RegisterService("editSportsmanDialog", dialogs);
            var page = (SportsmansViewModel)activity.SportsmansViewModel;

            page.EditTeamCommand.Execute(activity.Teams.Single(t => t.Id == 1));
            var dialog = (EditSportsmanViewModel)dialogs.Shown;
            // Team 1 is moved from discipline 1 to discipline 2 only, so exactly one saved row
            // with discipline 2 must remain.
            dialog.SetDisciplines(activity.SportDisciplineItems.Where(d => d.Id == 2).ToList());
            dialog.ApplyCommand.Execute(null);

            var saved = activity.Document.DB.GetTeamDisciplineModels(ActivityId).Where(td => td.TeamId == 1);
            Assert.Equal(new long?[] { 2 }, saved.Select(td => td.DisciplineId));
        }

        [Fact]
        public void ResultsPagePlacesADisciplinesEntriesByTheirAttemptsPointsAndEqualPointsShareAPlace()
        {
            // In discipline 1, team 3 gets 9, team 2 gets 7.5, team 4 gets 0 then 7.5, and team 1
            // keeps its two zeros. Expected order is 3, 2, 4, 1, and the two 7.5 entries share the
            // place "2-3".
            _db.Insert("INSERT INTO [Attempt] ([activity_id], [sport_discipline_id], [team_id], [num], [points], [is_done]) VALUES (?, 1, 2, 1, 7.5, 1), (?, 1, 3, 1, 9, 1), (?, 1, 4, 1, 0, 0), (?, 1, 4, 2, 7.5, 1)", ActivityId, ActivityId, ActivityId, ActivityId);
            var activity = Open();
            var page = (ResultsViewModel)activity.ResultsViewModel;

            page.ActiveSportDisciplineItem = activity.SportDisciplineItems.Single(d => d.Id == 1);

            Assert.Equal(new long?[] { 3, 2, 4, 1 }, page.Results.Select(r => r.TeamModel.Id));
            Assert.Equal(new[] { "1", "2-3", "2-3", "4" }, page.Results.Select(r => r.Place));
        }

        [Fact]
        public void RepeatedLotsFailTheCheckAndTheDrawLeavesOutAnInactiveTeamAndClearsTheFlags()
        {
            // Discipline 2 now repeats lot 1, and team 1, made inactive below, holds lot 9, so
            // both disciplines start invalid.
            _db.Query("UPDATE [TeamDiscipline] SET [lot] = 1 WHERE [discipline_id] = 2");
            _db.Query("UPDATE [TeamDiscipline] SET [lot] = 9 WHERE [team_id] = 1");
            _db.Query("UPDATE [Team] SET [is_active] = 0 WHERE [id] = 1");
            var activity = Open();
            var sortition = (SortitionViewModel)activity.SortitionViewModel;

            // the first discipline misses lots, the second repeats one
            sortition.CheckSortitionCommand.Execute(null);
            Assert.Equal(new[] { "Личный", "Парный" }, ((ErrorsViewModel)_errors.Shown).Options.Select(o => o.Title));
            // A check that only finds faults leaves the title without an asterisk.
            Assert.DoesNotContain("*", (string)activity.Title);

            sortition.SortAllCommand.Execute(null);
            // Reset so the next assertion sees only what the second check shows.
            _errors.Shown = null;
            sortition.CheckSortitionCommand.Execute(null);

            Assert.Null(_errors.Shown);
            // One message box over both checks, and no errors dialog after the draw; every
            // discipline's Error is back to 0.
            Assert.Equal(1, _messageBox.Shown);
            Assert.All(activity.SportDisciplineItems, d => Assert.Equal(0, d.Error));
            var saved = activity.Document.DB.GetTeamDisciplineModels(ActivityId);
            // The draw leaves the inactive team with no lot and numbers only the three active
            // teams in discipline 1.
            Assert.Null(saved.Single(td => td.TeamId == 1).Lot);
            Assert.Equal(new int?[] { 1, 2, 3 }, saved.Where(td => td.DisciplineId == 1 && td.TeamId != 1).Select(td => td.Lot).OrderBy(l => l));
        }

        [Fact]
        public void WithALocationTheActivityKeepsTheTeamsWhoseFirstSportsmanIsFromIt()
        {
            // The competition and sportsman 1 share a location and sportsman 2 has another; teams
            // 3 to 6 have no sportsmen, and only team 1 is expected to remain.
            _db.Query("UPDATE [Competition] SET [location] = 'Тверь'");
            _db.Insert("INSERT INTO [Sportsman] ([id], [surname], [location]) VALUES (1, 'Иванов', 'Тверь'), (2, 'Петров', 'Москва')");
            _db.Insert("INSERT INTO [sportsman_team] ([team_id], [sportsman_id]) VALUES (1, 1), (2, 2)");

            var activity = Open();

            Assert.Equal("Иванов", activity.Teams.Single().Sportsmans.Single().Surname);
            Assert.Equal(new long?[] { 1 }, activity.Teams.Select(t => t.Id));
        }

        [Fact]
        public void PointsTheValidationRulesOutNeverReachTheAttempt()
        {
            // Works on in-memory attempts with no document, so nothing here is saved.
            var discipline = Discipline(1);
            discipline.ValueTo = 10;
            var attempts = new[] { 1, 2 }.Select(n => new AttemptModel { Num = n, Discipline = discipline }).ToList();
            // The row's entry is simply the first loaded team-discipline row.
            var row = new AttemptRow(Load()[0], attempts);
            var first = row.AttemptMatrix[0];
            var second = row.AttemptMatrix[1];

            // 12 is above valueto 10, so the cell keeps it but the attempt stays at 0 and the cell
            // cannot be processed.
            first.Points = 12;
            Assert.Equal(0, attempts[0].Points);
            Assert.False(first.CanProcess());

            first.Points = 8.5;
            Assert.Equal(8.5, attempts[0].Points);
            Assert.Null(row.Error);

            // Once the first attempt has 8.5, 9 does not reach the second attempt, and the row's
            // error names 8.5.
            second.Points = 9;
            Assert.Equal(0, attempts[1].Points);
            // Commas become points so the match holds in cultures that write 8,5.
            Assert.Contains("8.5", row.Error.Replace(',', '.'));
        }
    }
}
