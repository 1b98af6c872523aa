using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using GaldeDex.Activities.Attempt.Model;
using GaldeDex.Data;
using GaldeDex.DataObjects.Logic;
using GaldeDex.DataObjects.Model;
using Xunit;

namespace GaldeDex.Tests
{
    /// <summary>
    /// The attempt activities' jobs (the draw, its check, attempt scores) on a competition database
    /// the test fills: two disciplines, four teams in the first and two in the second.
    /// </summary>
    public class AttemptTests : IDisposable
    {
        readonly string _file = Path.Combine(Path.GetTempPath(), "GaldeDexTests", Guid.NewGuid() + ".db");
        readonly SQLiteDB _db;
        const long ActivityId = 1;

        public AttemptTests()
        {
            _db = new SQLiteDB(new SQLiteConnectionStringBuilder { DataSource = _file, Pooling = false }.ConnectionString);
            _db.Insert("INSERT INTO [Activity] ([id], [name], [type]) VALUES (?, ?, ?)", ActivityId, "Хьён", 0x010003);
            _db.Insert("INSERT INTO [Discipline] ([id], [activity_id], [name], [valueto]) VALUES (1, ?, 'Личный', 10), (2, ?, 'Парный', 10)", ActivityId, ActivityId);
            for (var team = 1; team <= 4; team++)
                _db.Insert("INSERT INTO [TeamDiscipline] ([team_id], [discipline_id]) VALUES (?, 1)", team);
            for (var team = 5; team <= 6; team++)
                _db.Insert("INSERT INTO [TeamDiscipline] ([team_id], [discipline_id], [lot]) VALUES (?, 2, 7)", team);
        }

        public void Dispose()
        {
            _db.Dispose();
            File.Delete(_file);
        }

        List<ITeamDisciplineModel> Load() => _db.GetTeamDisciplineModels(ActivityId);

        static DisciplineModel Discipline(long id) => new DisciplineModel { Id = id, Title = "D" + id };

        void Write(IEnumerable<ITeamDisciplineModel> teamDisciplines)
        {
            var transaction = _db.BeginTransaction();
            _db.UpdateTeamDisciplines(transaction, teamDisciplines);
            _db.CommitTransaction(transaction);
        }

        [Fact]
        public void DrawOfOneDisciplineGivesItsTeamsDistinctLotsFromOneAndDrawOfAllDoesEveryDiscipline()
        {
            var all = Load().ToArray();
            LotService.Sort(all, all.Where(td => td.DisciplineId == 1).ToArray());
            Write(all.Where(td => td.DisciplineId == 1));

            var loaded = Load();
            Assert.Equal(new int?[] { 1, 2, 3, 4 }, loaded.Where(td => td.DisciplineId == 1).Select(td => td.Lot).OrderBy(l => l));
            Assert.All(loaded.Where(td => td.DisciplineId == 2), td => Assert.Equal(7, td.Lot));

            foreach (var discipline in all.GroupBy(td => td.DisciplineId))
            {
                LotService.Sort(all, discipline.ToArray());
                Write(discipline);
            }
            loaded = Load();
            Assert.Null(LotValidator.Validate(loaded, Discipline(1)));
            Assert.Null(LotValidator.Validate(loaded, Discipline(2)));
        }

        [Fact]
        public void ClearedLotsAreWrittenEmptyAndTheCheckThenReportsThem()
        {
            var all = Load().ToArray();
            LotService.Sort(all, all);
            Write(all);
            foreach (var td in all.Where(td => td.DisciplineId == 1))
                td.Lot = null;
            Write(all);

            var discipline = Discipline(1);
            var error = LotValidator.Validate(Load(), discipline);

            Assert.All(Load().Where(td => td.DisciplineId == 1), td => Assert.Null(td.Lot));
            Assert.Contains("4", error);
            Assert.Equal(100, discipline.Error);
        }

        [Fact]
        public void CheckReportsRepeatedLotsAndClearsTheFlagOfAGoodDraw()
        {
            var discipline = Discipline(2);
            Assert.Contains("7", LotValidator.Validate(Load(), discipline));
            Assert.Equal(100, discipline.Error);

            var all = Load().ToArray();
            LotService.Sort(all, all.Where(td => td.DisciplineId == 2).ToArray());
            Assert.Null(LotValidator.Validate(all, discipline));
            Assert.Equal(0, discipline.Error);
        }

        [Fact]
        public void InactiveTeamLosesItsLotAndIsLeftOutOfTheCheck()
        {
            var all = Load().Where(td => td.DisciplineId == 1).ToArray();
            all[0].TeamModel = new TeamModel { IsActive = false };
            all[0].Lot = 9;
            foreach (var td in all.Skip(1))
                td.TeamModel = new TeamModel { IsActive = true };

            LotService.Sort(all, all);

            Assert.Null(all[0].Lot);
            Assert.Equal(new int?[] { 1, 2, 3 }, all.Skip(1).Select(td => td.Lot).OrderBy(l => l));
            Assert.Null(LotValidator.Validate(all, Discipline(1)));
        }

        [Fact]
        public void PointsTheValidationRulesOutNeverReachTheAttempt()
        {
            var discipline = Discipline(1);
            discipline.ValueTo = 10;
            var attempts = new[] { 1, 2 }.Select(n => new AttemptModel { Num = n, Discipline = discipline }).ToList();
            var row = new AttemptRow(Load()[0], attempts);
            var first = row.AttemptMatrix[0];
            var second = row.AttemptMatrix[1];

            first.Points = 12;
            Assert.Equal(0, attempts[0].Points);
            Assert.False(first.CanProcess());

            first.Points = 8.5;
            Assert.Equal(8.5, attempts[0].Points);
            Assert.Null(row.Error);

            second.Points = 9;
            Assert.Equal(0, attempts[1].Points);
            Assert.Contains("8.5", row.Error.Replace(',', '.'));
        }
    }
}
