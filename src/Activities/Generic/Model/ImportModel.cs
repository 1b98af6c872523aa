/*
 * Base for imports that write sportsmen, teams and disciplines into an activity's SQLite data.
 * ImportRequest opens a workbook and, inside one transaction, hands its first sheet, the header
 * row index and six prepared commands to a subclass's ImportRows. ImportSite writes the sportsmen
 * of a competition's requests. ImportDictionary runs the loader a subclass registered for a table
 * name. The protected helpers read cell text by header key, open workbooks, fetch services and
 * link a team to an activity discipline.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using NPOI.SS.UserModel;
using GaldeDex.Data;
using GaldeDex.Data.Model;
using GaldeDex.DataObjects.Json.Get;
using GaldeDex.DataObjects.Json.Post;

namespace GaldeDex.Activities.Generic.Model
{
    abstract partial class ImportModel
    {
        protected ImportModel()
        {
        }

        /// <summary>
        /// Set to stop an import between rows; the rows written so far stay in its transaction.
        /// </summary>
        internal bool IsCancellationPending { get; set; }

        /// <summary>
        /// The format of the import's log lines, with the text as {0}.
        /// </summary>
        protected string ImportLogMessage
        {
            // GetType() returns the runtime subclass, so each import's log lines carry that
            // subclass's name.
            get { return GetType().Name + ": {0}"; }
        }

        /// <summary>
        /// The code and description of each row of a dictionary sheet.
        /// </summary>
        protected DataTable CreateSourceTable()
        {
            var dt = new DataTable("SourceTable");
            dt.Columns.Add("code", typeof(string));
            dt.Columns.Add("description", typeof(string));
            return dt;
        }

        /// <summary>
        /// The cell text of a row by key: the header row (headerRowNum) names each column's key,
        /// and a header template puts a key on a column of its own.
        /// </summary>
        protected Dictionary<string, string> GetCellValues(Dictionary<string, int> headerTemplates, IRow row, int headerRowNum)
        {
            var values = new Dictionary<string, string>();
            var header = row.Sheet.GetRow(headerRowNum);
            // Header text passes through SpelledText before it becomes a key, and a later header
            // with the same key overwrites an earlier one. When the header row is missing, only
            // the templates fill the dictionary.
            if (header != null)
                foreach (var cell in header.Cells)
                    values[cell.ToString().SpelledText()] = GetCellText(row.GetCell(cell.ColumnIndex));
            // Templates are applied after the header, so a key present in both takes the
            // template's column.
            foreach (var template in headerTemplates)
                values[template.Key] = GetCellText(row.GetCell(template.Value));
            return values;
        }

        /// <summary>
        /// A date cell gives its date, e.g. "2010-05-01"; other cells their text.
        /// </summary>
        private static string GetCellText(ICell cell)
        {
            // NPOI keeps dates as numeric cells, so both the numeric type and the date format are
            // checked; a null cell falls through to null.
            if (cell != null && cell.CellType == CellType.Numeric && DateUtil.IsCellDateFormatted(cell))
                return cell.DateCellValue?.ToString("yyyy-MM-dd");
            return cell?.ToString();
        }

        protected T GetServiceOrThrow<T>() where T : class
        {
            // Looks the service up in the DevExpress default ServiceContainer; when none is
            // registered it throws InvalidOperationException with the type's name as message.
            return ServiceContainer.Default.GetService<T>() ?? throw new InvalidOperationException(typeof(T).Name);
        }

        /// <summary>
        /// The first sheet of the workbook.
        /// </summary>
        protected ISheet LoadWorkbook(FileStream file)
        {
            // WorkbookFactory detects the workbook format from the stream.
            return WorkbookFactory.Create(file).GetSheetAt(0);
        }

        /// <summary>
        /// The lookup ignores case; a table name with no registered loader does nothing.
        /// </summary>
        internal void ImportDictionary(SQLiteDB db, long activity_id, string tableName, string sourcePath)
        {
            ImportDictionaryDelegate func;
            if (_importDictionaries.TryGetValue(tableName, out func))
            {
                func(db, activity_id, sourcePath);
            }
        }

        /// <summary>
        /// Imports one request workbook in a single transaction and returns the result of
        /// ImportRows. A GaldeDexException passes through unchanged after rollback. Any other
        /// exception is wrapped in one naming this import and filePath, reported, and then thrown.
        /// </summary>
        internal bool ImportRequest(SQLiteDB db, long activity_id, RequestModel requestModel, string filePath, IImportContext context)
        {
            const string selectSportsmanSQL = "select id from sportsman where extid = @ext_id;";
            const string insertSportsmanRequestSQL = "insert into sportsman_request (ext_id, activity_id, request_id, sportsman_id, file_path) values (@ext_id, @activity_id, @request_id, @sportsman_id, @file_path) ;";
            const string insertTeamSQL = "insert into team (num, name) values (@ext_id, @name);";
            const string insertTeamActivitySQL = "insert into team_activity (ext_id, activity_id, team_id, shortName, name, information, file_path, request_id, discipline_id, age_group_id, sport_grade_id) values (null, @activity_id, @team_id, @shortName, @name, null, @file_path, @request_id, @discipline_id, @age_group_id, @sport_grade_id);";
            const string insertSportsmanTeamSQL = "insert into sportsman_team (ext_id, team_id, sportsman_id) values (null, @team_id, @sportsman_id);";
            const string insertSportsmanSQL = "insert into sportsman (extid, firstname, lastname, surname, birthdate, country_id, sex_id) values (@ext_id, @name, @lastname, @patronymic, @birthday, @country_id, @sex_id);";

            // All six commands are bound to cdb's connection, so they run inside tran; the using
            // blocks dispose the commands first, then the transaction, then the connection.
            using (SQLiteDB cdb = db.OpenConnection())
            using (SQLiteDBTransaction tran = cdb.BeginTransaction())
            using (var selectSportsmanCommand = new SQLiteCommand(selectSportsmanSQL, cdb.Connection))
            using (var insertSportsmanRequestCommand = new SQLiteCommand(insertSportsmanRequestSQL, cdb.Connection))
            using (var insertTeamCommand = new SQLiteCommand(insertTeamSQL, cdb.Connection))
            using (var insertTeamActivityCommand = new SQLiteCommand(insertTeamActivitySQL, cdb.Connection))
            using (var insertSportsmanTeamCommand = new SQLiteCommand(insertSportsmanTeamSQL, cdb.Connection))
            using (var insertSportsmanCommand = new SQLiteCommand(insertSportsmanSQL, cdb.Connection))
                try
                {
                    DataTable sportsmanTable = context.GetImportedSportsmansTable(cdb);
                    var headerTemplates = context.GetImportedSportsmansHeaderTemplates();

                    string sheetDir;
                    using (var workbook = GaldeDexOffice.Open(filePath, out sheetDir))
                    {
                        // NPOI row indexes are zero-based, so the sheet's third row is passed as
                        // the header row.
                        int headerRowNum = 2;
                        ISheet sheet = workbook.GetSheetAt(0);
                        

                        var imported = ImportRows(cdb, activity_id, requestModel, sheet, headerRowNum, headerTemplates, 
                            selectSportsmanCommand, insertSportsmanRequestCommand, insertTeamCommand, 
                            insertTeamActivityCommand, insertSportsmanTeamCommand, insertSportsmanCommand, context);
                        // Commit happens only after ImportRows returns; an exception from it
                        // reaches the catch blocks, which roll back everything it wrote.
                        tran.Commit();
                        return imported;
                    }
                }
                catch (GaldeDexException)
                {
                    tran.Rollback();
                    throw;
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    var importException = new GaldeDexException(this, filePath, null, ex);
                    // The wrapped exception is reported before it is thrown, so callers see a
                    // GaldeDexException for any failure.
                    GaldeDexOffice.Report(importException, "Импорт", false);
                    throw importException;
                }
        }

        /// <summary>
        /// Each import supplies this: it receives the sheet, header row index, templates and the
        /// six commands bound to the open transaction, and its return value becomes
        /// ImportRequest's.
        /// </summary>
        protected abstract bool ImportRows(SQLiteDB db, long activity_id, RequestModel requestModel, ISheet sheet, 
            int headerRowNum, Dictionary<string, int> headerTemplates, SQLiteCommand selectSportsmanCommand, 
            SQLiteCommand insertSportsmanRequestCommand, SQLiteCommand insertTeamCommand, SQLiteCommand insertTeamActivityCommand, 
            SQLiteCommand insertSportsmanTeamCommand, SQLiteCommand insertSportsmanCommand, IImportContext context);

        /// <summary>
        /// Returns false for a null comp. Each non-null request opens its own connection. Because
        /// imported is reassigned for every request, the result is that of the last non-null
        /// request, or false when there is none.
        /// </summary>
        internal bool ImportSite(SQLiteDB db, long activity_id, CompetitionObject comp, IList<long?> activities, 
            bool isTeam, IImportContext importContext)
        {
            if (comp == null)
                return false;
            else
            {
                bool imported = false;

                if (comp.Requests != null)
                    foreach (var site in comp.Requests)
                    {
                        if (site == null)
                            continue;

                        using (SQLiteDB cdb = db.OpenConnection())
                        {
                            imported = ImportSportsmans(cdb, activity_id, site, activities, isTeam, importContext);
                        }
                    }

                return imported;
            }
        }

        /// <summary>
        /// Writes the sportsmen of a site's request into the activity; one already there (same
        /// external id) is left as it is. Returns whether any was written.
        /// </summary>
        private bool ImportSportsmans(SQLiteDB db, long activity_id, RequestObject site, IList<long?> activities,
            bool isTeam, IImportContext importContext)
        {
            // A null activities list allows any activity; a list without activity_id imports
            // nothing.
            if (activities != null && !activities.Contains(activity_id))
                return false;

            int imported = 0;
            foreach (var sportsman in site.Sportsmans ?? new List<SportsmanObject>())
            {
                if (IsCancellationPending)
                    break;
                // The lookup is limited to this activity and compares Id converted to text, the
                // same form the insert stores.
                if (db.SelectScalar("SELECT [id] FROM [Sportsman] WHERE [activity_id] = ? AND [extid] = ?", activity_id, Convert.ToString(sportsman.Id)) != null)
                    continue;
                imported += db.Insert("INSERT INTO [Sportsman] ([extid], [activity_id], [surname], [firstname], [lastname], [birthdate], [sex_id], [country], [region], [club], [is_active]) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                    Convert.ToString(sportsman.Id), activity_id, sportsman.Surname, sportsman.Firstname, sportsman.Lastname, sportsman.Birthdate, sportsman.Sex, sportsman.Country, sportsman.Region, sportsman.Club, sportsman.IsActive);
            }
            return imported > 0;
        }

        /// <summary>
        /// Adds a TeamDiscipline row only when the select finds none (null or DBNull), then adds
        /// the insert's row count to affected and one to importedRows. The discipline id comes from
        /// the sport_disciplineTable row whose ext_id matches; Single throws when no row, or more
        /// than one, matches.
        /// </summary>
        private static void ImportTeamDiscipline(SQLiteDB db, DataTable sport_disciplineTable, ref int importedRows, ref int affected, SQLiteCommand selectTeamDisciplineCommand, SQLiteCommand insertTeamDisciplineCommand, long team_id, long sport_discipline_ext_id)
        {
            selectTeamDisciplineCommand.Parameters["@team_id"].Value = team_id;
            selectTeamDisciplineCommand.Parameters["@sport_discipline_ext_id"].Value = sport_discipline_ext_id;

            var select = selectTeamDisciplineCommand.ExecuteScalar();

            if (select == null || DBNull.Value.Equals(select))
            {
                insertTeamDisciplineCommand.Parameters["@team_id"].Value = team_id;
                insertTeamDisciplineCommand.Parameters["@discipline_id"].Value = sport_disciplineTable.AsEnumerable().Single(r => r.Field<long>("ext_id") == sport_discipline_ext_id).Field<long>("id");
                insertTeamDisciplineCommand.Parameters["@sport_discipline_ext_id"].Value = sport_discipline_ext_id;

                affected += insertTeamDisciplineCommand.ExecuteNonQuery();
                importedRows++;
            }
        }
        /// <summary>
        /// The team enters the activity's discipline of that sport discipline (the discipline's
        /// extid), which its first entry makes from the sport discipline.
        /// </summary>
        protected static void ImportTeamDiscipline(SQLiteDB db, long activity_id, long team_id, long sport_discipline_id)
        {
            int importedRows = 0, affected = 0;
            // The NOT EXISTS guard makes the copy once per activity and sport discipline; sex,
            // weight range and description come from sport_discipline.
            db.Query("INSERT INTO [Discipline] ([extid], [activity_id], [sex_id], [valuefrom], [valueto], [name]) SELECT [sport_discipline_id], ?, [sex_id], [min_weight], [max_weight], [description] FROM [sport_discipline] " +
                "WHERE [sport_discipline_id] = ? AND NOT EXISTS (SELECT * FROM [Discipline] WHERE [activity_id] = ? AND [extid] = ?)", activity_id, sport_discipline_id, activity_id, sport_discipline_id);
            // activity_id is fixed when the command is made; the helper sets team_id and the ext
            // id before running it.
            using (var select = db.CreateCommand("SELECT td.[id] FROM [TeamDiscipline] td INNER JOIN [Discipline] d ON d.[id] = td.[discipline_id] WHERE td.[team_id] = @team_id AND d.[activity_id] = @activity_id AND d.[extid] = @sport_discipline_ext_id",
                new SQLiteParameter("@team_id"), new SQLiteParameter("@activity_id", activity_id), new SQLiteParameter("@sport_discipline_ext_id")))
            using (var insert = db.CreateCommand("INSERT INTO [TeamDiscipline] ([team_id], [discipline_id]) VALUES (@team_id, @discipline_id)",
                new SQLiteParameter("@team_id"), new SQLiteParameter("@discipline_id"), new SQLiteParameter("@sport_discipline_ext_id")))
                ImportTeamDiscipline(db, db.Select("SELECT [id], CAST([extid] AS INTEGER) AS [ext_id] FROM [Discipline] WHERE [activity_id] = ? AND [extid] IS NOT NULL", activity_id),
                    ref importedRows, ref affected, select, insert, team_id, sport_discipline_id);
        }

        /// <summary>
        /// A name already registered, in any letter case, makes Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        protected void RegisterImportDictionary(string tableName, ImportDictionaryDelegate func)
        {
            _importDictionaries.Add(tableName, func);
        }

        /// <summary>
        /// Keys compare with the current culture, ignoring case, for both registration and
        /// ImportDictionary lookups.
        /// </summary>
        private readonly Dictionary<string, ImportDictionaryDelegate> _importDictionaries = 
            new Dictionary<string, ImportDictionaryDelegate>(StringComparer.CurrentCultureIgnoreCase);
    }
}
