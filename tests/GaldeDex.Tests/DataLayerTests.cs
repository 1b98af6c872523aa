/*
 * Tests of the SQLite data layer, each run on its own new database file so that no test sees
 * another test's rows. The constructor opens the database on a file with a fresh GUID name in a
 * temp subfolder, and Dispose disposes the database before deleting that file. Count and
 * AddSportsman wrap the queries the tests repeat, and each Sportsman row gets only an activity, a
 * surname and a first trainer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using GaldeDex.Data;
using Xunit;

namespace GaldeDex.Tests
{
    public class DataLayerTests : IDisposable
    {
        /// <summary>
        /// A new GUID for every instance keeps each test on a distinct file, because xUnit builds a
        /// new class instance for each test.
        /// </summary>
        readonly string _file = Path.Combine(Path.GetTempPath(), "GaldeDexTests", Guid.NewGuid() + ".db");
        readonly SQLiteDB _db;

        public DataLayerTests()
        {
            // With pooling off, disposing the database leaves no pooled connection open on the
            // file, so Dispose can then delete it.
            _db = new SQLiteDB(new SQLiteConnectionStringBuilder { DataSource = _file, Pooling = false }.ConnectionString);
        }

        public void Dispose()
        {
            _db.Dispose();
            File.Delete(_file);
        }

        long Count(string table) => (long)_db.SelectScalar("SELECT COUNT(*) FROM [" + table + "]");

        void AddSportsman(long activity_id, string surname, string trainer) =>
            _db.Insert("INSERT INTO [Sportsman] ([activity_id], [surname], [trainer1]) VALUES (?, ?, ?)", activity_id, surname, trainer);

        [Fact]
        public void FailedTransactionRollsBackAndCommittedOneStays()
        {
            // ExecuteTransaction passes the exception on to the caller, and the insert made inside
            // it does not survive, so the count stays 0.
            Assert.Throws<InvalidOperationException>(() => _db.ExecuteTransaction(t =>
            {
                AddSportsman(1, "Петров", null);
                throw new InvalidOperationException();
            }));
            Assert.Equal(0, Count("Sportsman"));

            using (_db.BeginTransaction())
            {
                AddSportsman(1, "Петров", null);
                _db.CommitChanges();
            }
            // Disposing this transaction without CommitChanges drops its insert, so only Петров,
            // from the committed block, remains.
            using (_db.BeginTransaction())
                AddSportsman(1, "Сидоров", null);
            Assert.Equal(new object[] { "Петров" }, _db.Select("SELECT [surname] FROM [Sportsman]").Rows.Cast<DataRow>().Select(r => r[0]));
        }

        [Fact]
        public void NamesOrderAndMatchIgnoringCase()
        {
            foreach (var name in new[] { "anna", "Boris", "ANTON" })
                AddSportsman(1, name, null);

            // The order anna, ANTON, Boris and the match of 'bORIS' show that sorting and equality
            // on surname both ignore case; a binary comparison would give ANTON, Boris, anna.
            var ordered = _db.Select("SELECT [surname] FROM [Sportsman] ORDER BY [surname]").Rows.Cast<DataRow>().Select(r => r[0]);
            Assert.Equal(new object[] { "anna", "ANTON", "Boris" }, ordered);
            Assert.Equal("Boris", _db.SelectScalar("SELECT [surname] FROM [Sportsman] WHERE [surname] = ?", "bORIS"));
        }

        [Fact]
        public void MetadataDrivenInsertAndUpdateWriteTheRowTheyDescribe()
        {
            // The database is opened and its table metadata loaded before any command is built
            // from that metadata.
            _db.QuietOpen(out var state);
            _db.RefreshMetadata();
            var values = new Dictionary<string, object> { ["name"] = "Кубок", ["location"] = "Казань", ["datefrom"] = new DateTime(2024, 5, 1) };

            long id;
            using (var insert = _db.CreateCommandInsertForTable("Competition", new[] { "id" }))
            using (_db.BeginTransaction())
            {
                // Parameters are named by their columns, and a column with no value given here
                // gets DBNull, so the row holds NULL in it.
                foreach (SQLiteParameter p in insert.Parameters)
                    p.Value = values.TryGetValue(p.ParameterName, out var v) ? v : DBNull.Value;
                Assert.Equal(1, _db.ExecuteNonQuery(insert));
                id = _db.SelectInsertedRowId();
                _db.CommitChanges();
            }
            // The listed columns, location and datefrom among them, stay out of the SET, so the
            // update writes name and leaves the inserted location and date for the asserts below.
            using (var update = _db.CreateCommandUpdateForTable("Competition", new[] { "id", "location", "datefrom", "dateto", "extid", "mainjudge", "mainsecretary" }, "[id] = @id", "id"))
            {
                update.Parameters["name"].Value = "Кубок города";
                update.Parameters["id"].Value = id;
                _db.QuietOpen(out state);
                Assert.Equal(1, _db.ExecuteNonQuery(update));
            }

            var row = _db.SelectRow("SELECT * FROM [Competition] WHERE [id] = ?", id);
            Assert.Equal("Кубок города", row["name"]);
            Assert.Equal("Казань", row["location"]);
            Assert.Equal(new DateTime(2024, 5, 1), Convert.ToDateTime(row["datefrom"]));
        }

        [Fact]
        public void TrainersCellsAreSplitIntoDistinctTrainers()
        {
            AddSportsman(3, "Иванов", "Сергеев А В Кузнецова О Н");
            AddSportsman(3, "Петров", "Кузнецова О Н");
            AddSportsman(4, "Сидоров", "Орлов Д Е");

            // Only rows of activity 3 are read, so Орлов of activity 4 is absent; a cell naming
            // two trainers gives both, with their initials joined by a dot.
            var trainers = SportsmanUtils.FillTrainers(_db, 3).Select(o => o.Value);

            Assert.Equal(new[] { "Кузнецова", "Кузнецова О.Н", "Сергеев А.В" }, trainers);
        }
    }
}
