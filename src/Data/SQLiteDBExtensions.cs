/*
 * Adds migration, metadata upkeep and activity-level queries to SQLiteDB as extension methods.
 * CheckVersion stamps a database that has no Db table with SQLiteDB.Version. It then runs each
 * newer step from Updates in ascending order and raises the stored version after each one.
 * CheckAllTables brings _INFO_TABLE in line with _INFO_ATTRIBUTE and installs a trigger that keeps
 * them aligned on later inserts. The query helpers read the per-activity views filtered by
 * activity_id. The distinct-value helpers pair a command built once with a reader method that sets
 * the activity and opens the connection only for the read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Windows;
using GaldeDex.Data.Parsers;

namespace GaldeDex.Data {
    internal static class SQLiteDBExtensions {

        internal static void CheckAllTables(this SQLiteDB db) {
            // One command text holding four statements, run through ExecuteScalar, which neither
            // opens nor closes the connection, so it must already be open. Pairs are compared as
            // 'table.field' strings. Missing pairs are added, uid rows become rowguid with a
            // random 16-byte default, uid_last gets default 0, and pairs no longer in
            // _INFO_ATTRIBUTE are removed.
            db.ExecuteScalar(@"INSERT INTO [_INFO_TABLE] ([tbl_name], [tbl_fld_name])
		                        SELECT [attr_table], [attr_name] FROM [_INFO_ATTRIBUTE]  WHERE ([attr_table] || '.' || [attr_name]) NOT IN (SELECT [tbl_name] || '.' || [tbl_fld_name] FROM [_INFO_TABLE]);
	                        UPDATE [_INFO_TABLE] SET [tbl_fld_name] = 'rowguid', [tbl_fld_dft_value] = randomblob(16) WHERE [tbl_fld_name] = 'uid';
	                        UPDATE [_INFO_TABLE] SET [tbl_fld_dft_value] = 0 WHERE [tbl_fld_name] = 'uid_last';
	                        DELETE FROM [_INFO_TABLE]  WHERE [tbl_name] || '.' || [tbl_fld_name] NOT IN (
		                        SELECT [attr_table] || '.' || [attr_name] FROM [_INFO_ATTRIBUTE]
	                        );");

            // IF NOT EXISTS makes a second call harmless. From then on, each new _INFO_ATTRIBUTE
            // row gets its _INFO_TABLE row at once, with the same uid and uid_last handling
            // limited to that table.
            db.ExecuteScalar(@"CREATE TRIGGER IF NOT EXISTS OnCreateTable AFTER INSERT ON [_INFO_ATTRIBUTE] FOR EACH ROW BEGIN
	                                    INSERT INTO [_INFO_TABLE] ([tbl_name], [tbl_fld_name]) VALUES (NEW.[attr_table], NEW.[attr_name]);
	                                    UPDATE [_INFO_TABLE] SET [tbl_fld_name] = 'rowguid', [tbl_fld_dft_value] = randomblob(16) WHERE NEW.[attr_table] = [tbl_name] AND [tbl_fld_name] = 'uid';
	                                    UPDATE [_INFO_TABLE] SET [tbl_fld_dft_value] = 0 WHERE NEW.[attr_table] = [tbl_name] AND [tbl_fld_name] = 'uid_last';
                            END;");
        }

        /// <summary>
        /// Throws when the insert affects other than one row; otherwise returns the new row id. The
        /// activity takes the database's age category, which the requests it imports name; a
        /// database without one gets a date-related one first. isTeam marks a team activity.
        /// </summary>
        internal static long CreateActivity(this SQLiteDB db, long competitionId, object title, UInt64 type, int orderby, bool isTeam = false) {
            // Adds a date-related age category only when the table is empty, so MIN(agecat_id)
            // below always finds one. The connection must be open, because these commands run on
            // it directly.
            db.CreateCommand(@"INSERT INTO [agecat] ([is_date_related]) SELECT 1 WHERE NOT EXISTS (SELECT * FROM [agecat])").ExecuteNonQuery();
            if(db.CreateCommand(@"INSERT INTO [Activity] ([competition_id], [name], [type], [is_team], [orderby], [agecat_id]) VALUES (@competitionId, @title, @type, @isTeam, @orderby, (SELECT MIN([agecat_id]) FROM [agecat]))",
                new SQLiteParameter("@competitionId", competitionId),
                new SQLiteParameter("@title", title),
                new SQLiteParameter("@type", type),
                new SQLiteParameter("@isTeam", isTeam),
                new SQLiteParameter("@orderby", orderby))
                .ExecuteNonQuery() != 1)
                throw new Exception();
            // Read on the same connection right after the insert; the commands above bypass
            // db.ExecuteNonQuery, so the connection is not closed in between.
            return db.LastInsertRowId;
        }

        internal static void CheckVersion(this SQLiteDB db) {
            // A database older than the version table has the first form, SQLiteDB.Version.
            if(!db.IsTableExist("Db"))
                db.ExecuteNonQuery("CREATE TABLE [Db] ([Version] TEXT); INSERT INTO [Db] ([Version]) VALUES (@version)", new SQLiteParameter("@version", SQLiteDB.Version));
            // Example: a stored 1.3.4 gives 1.3.7, 1.3.9 and 1.3.15, while a database just stamped
            // with 1.2 runs all five steps.
            foreach(var v in db.GetUpdates()) {
                // Version.ToString gives the three parts as built, such as 1.3.15, which match the
                // case labels.
                switch(v.ToString()) {
                    case "1.3.3":
                        db.Update_133_ScrCfg();
                        break;

                    case "1.3.4":
                        db.Update_134_PalletsWeight();
                        break;

                    case "1.3.7":
                        db.Update_137_TeamSportsmen();
                        break;

                    case "1.3.9":
                        db.Update_139_SportsmanWeight();
                        break;

                    case "1.3.15":
                        db.Update_1315_SportsmanBirthday();
                        break;
                }

                // The steps come in ascending order, so each one raises the stored version.
                db.CreateCommand(@"UPDATE [Db] SET [Version] = @version", new SQLiteParameter("@version", v.ToString())).ExecuteNonQuery();
            }
        }

        internal static void ExecuteTransaction(this SQLiteDB db, Action<SQLiteDBTransaction> action) {
            // Anything the action throws rolls the transaction back and is rethrown unchanged;
            // otherwise the transaction is committed.
            var trans = db.BeginTransaction();
            try {
                action(trans);
                trans.Commit();
            } catch {
                trans.Rollback();
                throw;
            }
        }

        #region Steps of CheckVersion: each brings what its name names to the form Schema.sql gives it; names Schema.sql does not hold need nothing

        /// <summary>
        /// Versions that have an update step, in ascending order.
        /// </summary>
        private static readonly Version[] Updates = { new Version(1, 3, 3), new Version(1, 3, 4), new Version(1, 3, 7), new Version(1, 3, 9), new Version(1, 3, 15) };

        internal static void Update_133_ScrCfg(this SQLiteDB db) { }

        internal static void Update_134_PalletsWeight(this SQLiteDB db) { }

        internal static void Update_137_TeamSportsmen(this SQLiteDB db) {
            // Created only when missing, so a database made from the current schema is left alone.
            if(!db.IsTableExist("sportsman_team"))
                db.ExecuteNonQuery("CREATE TABLE [sportsman_team] ([sportsman_team_id] INTEGER PRIMARY KEY, [ext_id] TEXT, [team_id] INTEGER, [sportsman_id] INTEGER, [team_status] TEXT)");
        }

        internal static void Update_139_SportsmanWeight(this SQLiteDB db) { }

        internal static void Update_1315_SportsmanBirthday(this SQLiteDB db) {
            // The column is added only when the count is zero. It is also registered in
            // _INFO_ATTRIBUTE with flags 0, so RefreshMetadata takes Sportsman as its owner; if
            // the OnCreateTable trigger exists, it adds the _INFO_TABLE row too.
            if(Convert.ToInt64(db.ExecuteScalar("SELECT COUNT(*) FROM pragma_table_info('Sportsman') WHERE [name] = 'birthdate'")) == 0)
                db.ExecuteNonQuery(@"ALTER TABLE [Sportsman] ADD COLUMN [birthdate] DATE;
                    INSERT INTO [_INFO_ATTRIBUTE] ([attr_table], [attr_name], [attr_type], [attr_desc], [attr_flags], [attr_owner]) VALUES ('Sportsman', 'birthdate', 'DATE', 'birthdate', 0, 'Sportsman')");
        }

        #endregion

        internal static DataTable GetActivity(this SQLiteDB db, long id) {
            // competition_id is returned twice, the second time as context.
            return db.Select(@"SELECT [id], [competition_id], [competition_id] AS [context], [type], [name], [orderby] FROM [Activity] WHERE [id] = @id", new SQLiteParameter("@id", id));
        }

        internal static DataTable GetActivities(this SQLiteDB db, long competitionId) {
            return db.Select(@"SELECT [id], [competition_id], [competition_id] AS [context], [type], [name], [orderby] FROM [Activity] WHERE [competition_id] = @competitionId", new SQLiteParameter("@competitionId", competitionId));
        }

        internal static long? GetCompetitionId(this SQLiteDB db) {
            // Null when the table has no row; the cast needs the id to come back as a long.
            return (long?)db.ExecuteScalar("SELECT [id] FROM [Competition] LIMIT 1");
        }

        internal static Version GetDbVersion(this SQLiteDB db) {
            // Version parses text such as 1.3.4; a stored value that is not a version makes the
            // constructor throw.
            return new Version((string)db.ExecuteScalar("SELECT [Version] FROM [Db]"));
        }

        /// <summary>
        /// The update steps newer than the database, compared and ordered as versions.
        /// </summary>
        internal static IEnumerable<Version> GetUpdates(this SQLiteDB db) {
            var version = db.GetDbVersion();
            // Compared as Version, so 1.3.15 is newer than 1.3.9; the result keeps the order of
            // Updates.
            return Updates.Where(v => v > version).ToList();
        }

        internal static SQLiteCommand CreateCommandInsertForTable(this SQLiteDB db, string tableName, IEnumerable<string> skippedFields) {
            // Needs RefreshMetadata to have loaded the table; a table not in the cache throws
            // KeyNotFoundException.
            var fieldDefs = db.TablesMetadata[tableName].ToDictionary(m => m.Key, m => m.Value.AttrType);
            var fields = new List<string>();
            var parameters = new List<SQLiteParameter>();
            foreach(var fieldDef in fieldDefs) {
                // Skipped names are compared exactly, case included, unlike the metadata keys.
                if(skippedFields.Any(f => f == fieldDef.Key))
                    continue;
                fields.Add(fieldDef.Key);
                // Each parameter is named after its field and fed from the column of the same
                // name.
                parameters.Add(db.CreateParameter(fieldDef.Key, fieldDef.Value));
            }
            return db.CreateCommandInsert(tableName, fields, parameters.ToArray());
        }

        internal static SQLiteCommand CreateCommandUpdateForTable(this SQLiteDB db, string tableName, IEnumerable<string> skippedFields, string where, params string[] parameterFields) {
            var fieldDefs = db.TablesMetadata[tableName].ToDictionary(m => m.Key, m => m.Value.AttrType);
            var fields = new List<string>();
            var parameters = new List<SQLiteParameter>();
            foreach(var fieldDef in fieldDefs) {
                if(skippedFields.Any(f => f == fieldDef.Key))
                    continue;
                fields.Add(fieldDef.Key);
                parameters.Add(db.CreateParameter(fieldDef.Key, fieldDef.Value));
            }
            // Fields named in the where clause get their parameters here, after the SET fields; a
            // name absent from the metadata makes First throw.
            foreach(var parameterField in parameterFields) {
                var fieldDef = fieldDefs.First(f => f.Key == parameterField);
                parameters.Add(db.CreateParameter(fieldDef.Key, fieldDef.Value));
            }
            return db.CreateCommandUpdate(tableName, fields, where, parameters.ToArray());
        }

        internal static DataTable SelectSportsmanForActivity(this SQLiteDB db, long activity_id) {
            return db.Select(@"SELECT * FROM [v_sportsman_by_activity] WHERE [activity_id] = @activity_id", new SQLiteParameter("@activity_id", activity_id));
        }

        internal static DataTable SelectTeamForActivity(this SQLiteDB db, long activity_id) {
            // The number column is returned a second time as num.
            return db.Select(@"SELECT t.*, t.[number] AS [num] FROM [v_team_by_activity] t WHERE [activity_id] = @activity_id", new SQLiteParameter("@activity_id", activity_id));
        }

        internal static DataTable SelectTrainersFromSportsmanForActivity(this SQLiteDB db, long activity_id) {
            return db.SelectDistinctFromSportsmanForActivity(activity_id, "trainer");
        }

        internal static DataTable SelectTeamDisciplinesForActivity(this SQLiteDB db, long activity_id) {
            return db.Select(@"SELECT * FROM [v_team_discipline_by_activity] WHERE [activity_id] = @activity_id", new SQLiteParameter("@activity_id", activity_id));
        }

        /// <summary>
        /// Writes the lots of the entries in the transaction the caller commits.
        /// </summary>
        internal static void UpdateTeamDisciplines(this SQLiteDB db, SQLiteDBTransaction transaction, IEnumerable<GaldeDex.DataObjects.Model.ITeamDisciplineModel> teamDisciplines) {
            foreach(var td in teamDisciplines)
                transaction.ExecuteNonQuery(@"UPDATE [TeamDiscipline] SET [lot] = @lot WHERE [id] = @id", new SQLiteParameter("@lot", td.Lot), new SQLiteParameter("@id", td.Id));
        }

        internal static DataTable SelectFightForActivity(this SQLiteDB db, long activity_id) {
            var table = db.Select(@"SELECT * FROM [v_fight_by_activity] WHERE [activity_id] = @activity_id", new SQLiteParameter("@activity_id", activity_id));
            // Named after the table the view reads, where AssignUtils writes the fights back.
            table.TableName = "Fight";
            return table;
        }

        internal static DataTable SelectAttemptForActivity(this SQLiteDB db, long activity_id) {
            var table = db.Select(@"SELECT * FROM [v_attempt_by_activity] WHERE [activity_id] = @activity_id", new SQLiteParameter("@activity_id", activity_id));
            // Named after the table the view reads, where AssignUtils writes the attempts back.
            table.TableName = "Attempt";
            return table;
        }

        internal static DataTable SelectDistinctFromSportsmanForActivity(this SQLiteDB db, long activity_id, string fieldName) {
            // Backticks are doubled so the name stays one quoted identifier, and a null name gives
            // an empty one. GROUP BY leaves one row per distinct value.
            var field = (fieldName ?? string.Empty).Replace("`", "``");
            return db.Select(@"SELECT `" + field + "` FROM [v_sportsman_by_activity] WHERE [activity_id] = @activity_id GROUP BY `" + field + "`", new SQLiteParameter("@activity_id", activity_id));
        }

        internal static int GetMaxSportsmanNumber(this SQLiteDB db, long activity_id) {
            int max = 0;
            // Gives the highest number in the activity, or 0 when it has no sportsmen, since the
            // callback then never runs.
            db.ExecuteReader(@"SELECT [number] FROM [Sportsman] WHERE [activity_id] = @activity_id ORDER BY [number] DESC LIMIT 1", (reader) =>
                max = reader.GetInt32(0), new SQLiteParameter("@activity_id", activity_id));
            return max;
        }

        /// <summary>
        /// A command to read the distinct values of one sportsman field per activity, run with
        /// ReadSportsmenForActivityDistinct.
        /// </summary>
        internal static SQLiteCommand OpenSportsmenSelectDistinct(this SQLiteDB db, string fieldName) {
            var field = (fieldName ?? string.Empty).Replace("`", "``");
            // The parameter has no value yet; ReadSportsmenForActivityDistinct sets it, so one
            // command serves many activities.
            return db.CreateCommand(@"SELECT `" + field + "` FROM [v_sportsman_by_activity] WHERE [activity_id] = @activity_id GROUP BY `" + field + "`", new SQLiteParameter("@activity_id"));
        }

        internal static SQLiteCommand OpenSportsmenSelectDistinctTrainer(this SQLiteDB db) {
            return db.OpenSportsmenSelectDistinct("trainer");
        }

        /// <summary>
        /// Empty and NULL values are left out.
        /// </summary>
        internal static List<string> ReadSportsmenForActivityDistinct(this SQLiteDB db, SQLiteCommand command, long activity_id) {
            var values = new List<string>();
            // Throws when the command has no @activity_id parameter.
            command.Parameters["@activity_id"].Value = activity_id;
            ConnectionState state;
            // Opened for the read and then put back, because ExecuteReader does neither.
            db.QuietOpen(out state);
            try {
                db.ExecuteReader(command, (reader) => { var value = reader.GetNullableString(0); if(!string.IsNullOrEmpty(value)) values.Add(value); });
            } finally {
                db.QuietClose(state);
            }
            return values;
        }

        /// <summary>
        /// A trainers cell may name several trainers: TrainersParser splits it and each name is
        /// listed once.
        /// </summary>
        internal static IEnumerable<string> ReadSportsmenForActivityDistinctTrainer(this SQLiteDB db, SQLiteCommand command, long activity_id) {
            // Names that differ only in case count as one, and the first spelling met is kept.
            return db.ReadSportsmenForActivityDistinct(command, activity_id).SelectMany(TrainersParser.Parse).Distinct(StringComparer.CurrentCultureIgnoreCase).ToList();
        }

        internal static SQLiteCommand CreateSelectSportsmanCommand(this SQLiteDB db) {
            // COALESCE lets a NULL role or status pass as not partners. The LEFT JOIN keeps
            // sportsmen with no team, and a sportsman linked to several teams appears once per
            // link.
            return db.CreateCommand(@"SELECT s.* 
                    FROM Sportsman s 
                        LEFT JOIN sportsman_team t ON t.sportsman_id = s.id
                    WHERE s.activity_id=@activity_id
                        AND COALESCE(s.team_role,'') != 'partners'
                        AND COALESCE(t.team_status,'') != 'is_partners'", new SQLiteParameter("@activity_id"));
        }
    }
}
