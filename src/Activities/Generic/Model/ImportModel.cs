using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Windows;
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
        /// Table names with no registered importer are ignored. The lookup ignores case, using the
        /// current culture.
        /// </summary>
        internal void ImportDictionary(SQLiteDB db, long activity_id, string tableName, string sourcePath)
        {
            ImportDictionaryDelegate func;
            if (_importDictionaries.TryGetValue(tableName, out func))
            {
                func(db, activity_id, sourcePath);
            }
        }

        internal bool ImportRequest(SQLiteDB db, long activity_id, RequestModel requestModel, string filePath, IImportContext context)
        {
            const string selectSportsmanSQL = "select id from sportsman where extid = @ext_id;";
            const string insertSportsmanRequestSQL = "insert into sportsman_request (ext_id, activity_id, request_id, sportsman_id, file_path) values (@ext_id, @activity_id, @request_id, @sportsman_id, @file_path) ;";
            const string insertTeamSQL = "insert into team (extid, name) values (@ext_id, @name);";
            const string insertTeamActivitySQL = "insert into team_activity (ext_id, activity_id, team_id, shortName, name, information, file_path, request_id, discipline_id, age_group_id, sport_grade_id) values (null, @activity_id, @team_id, @shortName, @name, null, @file_path, @request_id, @discipline_id, @age_group_id, @sport_grade_id);";
            const string insertSportsmanTeamSQL = "insert into sportsman_team (ext_id, team_id, sportsman_id) values (null, @team_id, @sportsman_id);";
            const string insertSportsmanSQL = "insert into sportsman (extid, firstname, lastname, surname, birthdate, country_id) values (@ext_id, @name, @lastname, @patronymic, @birthday, @country_id);";

            // All commands share one connection and one transaction, so every row of a file is
            // written together or not at all.
            using (SQLiteDB cdb = db.OpenConnection())
            using (SQLiteTransaction tran = cdb.BeginTransaction())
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
                    // sheetDir is returned by Open but is not used here.
                    using (var workbook = GaldeDexOffice.Open(filePath, out sheetDir))
                    {
                        // The header row index is fixed at 2, and only the first sheet is read.
                        int headerRowNum = 2;
                        ISheet sheet = workbook.GetSheetAt(0);
                        

                        var imported = ImportRows(cdb, activity_id, requestModel, sheet, headerRowNum, headerTemplates, 
                            selectSportsmanCommand, insertSportsmanRequestCommand, insertTeamCommand, 
                            insertTeamActivityCommand, insertSportsmanTeamCommand, insertSportsmanCommand, context);
                        // Commit happens only after ImportRows returns; any exception before this
                        // point rolls the whole file back.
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
                    GaldeDexOffice.Report(importException, "Импорт", false);
                    throw importException;
                }
        }

        /// <summary>
        /// Implementations receive the prepared commands bound to the open transaction and must not
        /// commit themselves.
        /// </summary>
        protected abstract bool ImportRows(SQLiteDB db, long activity_id, RequestModel requestModel, ISheet sheet, 
            int headerRowNum, Dictionary<string, int> headerTemplates, SQLiteCommand selectSportsmanCommand, 
            SQLiteCommand insertSportsmanRequestCommand, SQLiteCommand insertTeamCommand, SQLiteCommand insertTeamActivityCommand, 
            SQLiteCommand insertSportsmanTeamCommand, SQLiteCommand insertSportsmanCommand, IImportContext context);

        /// <summary>
        /// Returns false for a null comp or for no non-null sites. Otherwise the result comes from
        /// the last non-null site only, and each site opens its own connection.
        /// </summary>
        internal bool ImportSite(SQLiteDB db, long activity_id, CompetitionObject comp, IList<long?> activities, 
            bool isTeam, ImportSiteContext importContext)
        {
            if (comp == null)
                return false;
            else
            {
                bool imported = false;

                if (comp.sites != null)
                    foreach (var site in comp.sites)
                    {
                        if (site == null)
                            continue;

                        using (SQLiteDB cdb = db.OpenConnection())
                        {
                            imported = ImportSportsmans(cdb, activity_id, comp, activities, isTeam, importContext);
                        }
                    }

                return imported;
            }
        }

        /// <summary>
        /// Inserts the team-discipline link only when the select returns null or DBNull; in that
        /// case both counters advance. Single throws unless exactly one row has that ext_id.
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
        /// Dictionary.Add throws on a duplicate name, including names that differ only in case.
        /// </summary>
        protected void RegisterImportDictionary(string tableName, ImportDictionaryDelegate func)
        {
            _importDictionaries.Add(tableName, func);
        }

        private readonly Dictionary<string, ImportDictionaryDelegate> _importDictionaries = 
            new Dictionary<string, ImportDictionaryDelegate>(StringComparer.CurrentCultureIgnoreCase);
    }
}
