/*
 * Reads a sheet of entrant rows into the SQLite database as sportsmen, requests, participants,
 * fights and oppositions, and separately turns a table of discipline rows into discipline inserts.
 * ImportRows first calls CreateCommands, which builds every prepared command and the merged column
 * lookup that GetKeyForHeaderTemplates and each cell read depend on. It then handles the rows
 * below the header until it reaches a blank one. Per-row values pass between steps through
 * instance fields. After the loop, participants of discipline 517 with no oppositions are deleted,
 * and on the "Competitions" route the collected competition ids go to the context. The finally
 * block disposes the commands, so each import needs a fresh CreateCommands call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using NPOI.SS.UserModel;
using GaldeDex.DataObjects.Json.Post;
using GaldeDex.Data;
using GaldeDex.Data.Model;
using GaldeDex.DataObjects.Model;
using GaldeDex.Services;

namespace GaldeDex.Activities.Fight.Model.Import
{
	class MatsogiImportModel : FightImportModel
    {
        public MatsogiImportModel() : base()
        {
            // Init has to run before any import, since GetKeyForHeaderTemplates reads these lists
            // and falls back to names[0].
            Init();
        }

		private void Init()
		{
			try
			{
				#region LoadTemplates

                // Each list holds alternative captions for one column; GetKeyForHeaderTemplates
                // takes the first one present in the header and otherwise falls back to the first
                // entry.
                SportsmanFamilyNames = new List<string>() { "Фамилия Спорт.", "Фамилия, Имя", "ФАМИЛИЯ ИМЕ" };

                SportsmanNames = new List<string>() { "Имя Спорт.", "Имя", "ИМЕ" };

                // 517 is the same discipline id that the removal step in ImportRows checks and
                // that ImportSportDisciplines assigns for one of its phrases.
                SportDisciplines = new Dictionary<string, int> { { "Индивидуальные формы и индивидуал. спарринг", 517 } };

                // GenderSourceValues and GenderDestValues are parallel by index, so they must keep
                // the same length and order: FindGender maps index 1, "жен", to "F".
                GenderSourceValues = new List<string> { "муж", "жен" };

                GenderDestValues = new List<string> { "M", "F" };

                // These single-entry lists are column keys ("sex_id", "match_number" and so on)
                // looked up in the merged header map; if a sheet lacks the column, the row's
                // lookup throws.
                GenderNames = new List<string> { "sex_id" };

                SportsmanUuids = new List<string> { "sportsman_uuid" };

                EventCodes = new List<string> { "event_code" };

                AthledeNames = new List<string> { "athlete_names" };

                CompetitionIds = new List<string> { "competition_id" };

                Matchnumbers = new List<string> { "match_number" };

                Forms = new List<string> { "forms" };

                Mark1 = new List<string> { "mark1" };

                Mark2 = new List<string> { "mark2" };
				
				#endregion
				#region LoadOldCompetitionTemplates

				// This importer has no old competition templates; the field is set to null here.
				OldCompetitionTemplates = null;
				
				#endregion
			}
			catch
			{
				throw;
			}
		}

        #region Header templates, row values and commands

        List<string> SportsmanFamilyNames, SportsmanNames, GenderSourceValues, GenderDestValues, OldCompetitionTemplates;
        List<string> GenderNames, SportsmanUuids, EventCodes, AthledeNames, CompetitionIds, Matchnumbers, Forms, Mark1, Mark2;
        Dictionary<string, int> SportDisciplines;
        // Match number characters with a name of their own; none by default.
        readonly Dictionary<char, string> dictionaryMatchNames = new Dictionary<char, string>();
        /// <summary>
        /// Built by CreateCommands as a copy of the passed templates plus the header captions;
        /// GetKeyForHeaderTemplates reads it, so it must exist before any row is read.
        /// </summary>
        Dictionary<string, int> _headerTemplates;
        // disposed when the rows are written
        readonly List<SQLiteCommand> _commands = new List<SQLiteCommand>();
        /// <summary>
        /// Per-row values kept in fields; each row overwrites them and nothing resets them between
        /// rows.
        /// </summary>
        string gender, sportsmanUuid, athledenames, forms, comonas, cscore, fpoints;
        /// <summary>
        /// Counts rows that reach the end of fight creation; only ImportRows changes it and never
        /// resets it, so it keeps counting across imports on the same instance.
        /// </summary>
        int _kyrugi;
        /// <summary>
        /// All of these are created by CreateCommands on the import's connection and disposed in
        /// ImportRows' finally block, so they are only usable between those two points.
        /// </summary>
        SQLiteCommand insertCompetitionCommand, selectExportedItemCommand, selectCompetitionByActivityCommand, selectSportsmanByUuidCommand,
            selectFightTypeByCompetitionIdCommand, selectSportsmanDisciplineByIdCommand, selectParticipantByNameCommand, insertParticipantCommand,
            insertFightCommand, insertOppositionCommand, selectParticipantsByActivityIdRemoveCommmand, deleteParticipantCommand, deleteParticipantIdsCommand;

        /// <summary>
        /// Makes the row import's commands on the import's connection and returns the columns by
        /// key: the templates, then the header row's captions (the context's templates stay as they are).
        /// </summary>
        private Dictionary<string, int> CreateCommands(SQLiteDB db, IRow header, Dictionary<string, int> headerTemplates)
        {
            // The copy leaves the caller's dictionary unchanged, and TryAdd lets a template win
            // over a header cell with the same text: templates {"points": 5} and a header cell
            // "points" in column 7 leave "points" at 5.
            _headerTemplates = new Dictionary<string, int>(headerTemplates);
            foreach (var cell in header.Cells)
                _headerTemplates.TryAdd(cell.ToString(), cell.ColumnIndex);

            // Every command goes through this helper so that it lands in _commands and is disposed
            // later; parameter names are given without the @ that the SQL uses.
            Func<string, string[], SQLiteCommand> command = (sql, names) =>
            {
                _commands.Add(db.CreateCommand(sql, names.Select(n => new SQLiteParameter(n)).ToArray()));
                return _commands[_commands.Count - 1];
            };
            insertCompetitionCommand = command("INSERT INTO [competition_link] ([competition_id], [competition_ext_url], [competition_ext_tags]) VALUES (@competition_id, @competition_ext_url, @competition_ext_tags)", new[] { "competition_id", "competition_ext_url", "competition_ext_tags" });
            selectExportedItemCommand = command("SELECT COUNT(*) FROM [exported_item] WHERE [activity_id] = @activity_id AND [item_id] = @item_id", new[] { "activity_id", "item_id" });
            selectCompetitionByActivityCommand = command("SELECT [competition_id] FROM [Activity] WHERE [id] = @activity_id", new[] { "activity_id" });
            selectSportsmanByUuidCommand = command("SELECT [id] FROM [Sportsman] WHERE [extid] = @sportsman_uuid", new[] { "sportsman_uuid" });
            // COALESCE turns a null fight type on an existing competition into 0.
            selectFightTypeByCompetitionIdCommand = command("SELECT COALESCE([fight_type], 0) FROM [Competition] WHERE [id] = @competition_id", new[] { "competition_id" });
            selectSportsmanDisciplineByIdCommand = command("SELECT [id] FROM [TeamDiscipline] WHERE [team_id] = @sportsman_id AND [discipline_id] = @discipline_id", new[] { "sportsman_id", "discipline_id" });
            selectParticipantByNameCommand = command("SELECT [id] FROM [participant] WHERE [sportsman_discipline_id] = @sportsman_discipline_id AND [activity_id] = @activity_id AND [competition_id] = @competition_id", new[] { "sportsman_discipline_id", "activity_id", "competition_id" });
            insertParticipantCommand = command("INSERT INTO [participant] ([activity_id], [competition_id], [sportsman_discipline_id]) VALUES (@activity_id, @competition_id, @sportsman_discipline_id)", new[] { "activity_id", "competition_id", "sportsman_discipline_id" });
            insertFightCommand = command("INSERT INTO [Fight] ([tour], [tag]) VALUES (@tour, @tag)", new[] { "tour", "tag" });
            insertOppositionCommand = command("INSERT INTO [opposition] ([fight_id], [participant_id], [category_ext_id], [color], [points], [tag]) VALUES (@fight_id, @participant_id, @category_ext_id, @color, @points, @tag)", new[] { "fight_id", "participant_id", "category_ext_id", "color", "points", "tag" });
            // For each participant of the activity this yields its discipline and how many
            // oppositions reference it, which is what the removal step tests. The discipline is 0,
            // through the LEFT JOIN and COALESCE, when no TeamDiscipline row matches.
            selectParticipantsByActivityIdRemoveCommmand = command("SELECT p.[id] AS [participant_id], p.[sportsman_discipline_id], p.[competition_id], COALESCE(td.[discipline_id], 0) AS [discipline_id], " +
                "(SELECT COUNT(*) FROM [opposition] o WHERE o.[participant_id] = p.[id]) AS [oppositions] FROM [participant] p LEFT JOIN [TeamDiscipline] td ON td.[id] = p.[sportsman_discipline_id] WHERE p.[activity_id] = @id", new[] { "id" });
            deleteParticipantCommand = command("DELETE FROM [participant] WHERE [id] = @participant_id", new[] { "participant_id" });
            // Unlike the delete by id, this removes every participant row that shares the same
            // discipline entry, competition and activity.
            deleteParticipantIdsCommand = command("DELETE FROM [participant] WHERE [sportsman_discipline_id] = @sportsman_discipline_id AND [competition_id] = @competition_id AND [activity_id] = @activity_id", new[] { "sportsman_discipline_id", "competition_id", "activity_id" });
            return _headerTemplates;
        }

        /// <summary>
        /// The first of the names that the header carries, else the first name.
        /// </summary>
        private string GetKeyForHeaderTemplates(List<string> names)
        {
            // Example: names {"Фамилия Спорт.", "Фамилия, Имя"} with only the second caption in
            // the header give the second. With neither present, the first comes back, and the
            // caller's headerTemplates[key] then throws, so that row fails and is logged.
            return names.FirstOrDefault(_headerTemplates.ContainsKey) ?? names[0];
        }

        /// <summary>
        /// The text of a row's cells; a missing row has none.
        /// </summary>
        private static string RowToStrEx(IRow row)
        {
            // A row whose cells all print as empty also gives an empty string, which the row loop
            // takes as the end of the data.
            return row == null ? string.Empty : string.Concat(row.Cells.Select(c => c.ToString()));
        }

        /// <summary>
        /// A gender as the file writes it ("муж") in the database's form ("M"); others unchanged.
        /// </summary>
        private string FindGender(string value)
        {
            // Matching uses the trimmed lower-case text, so " Жен " gives "F"; a value with no
            // match comes back untrimmed, exactly as it was read.
            int index = GenderSourceValues.IndexOf(value.Trim().ToLower());
            return index < 0 ? value : GenderDestValues[index];
        }

        /// <summary>
        /// Logs the row that failed; the failure itself is logged by the caller.
        /// </summary>
        private void OnException(Exception ex, object state)
        {
            // The message is formatted with the state object, which ImportRows passes as the row
            // index and the sportsman model.
            Module.Get<ILogService>().WarnFormat(ImportLogMessage, state);
        }

        #endregion

        /// <summary>
        /// Returns true when no row's request insert produced id 0; rows that throw are logged and
        /// skipped but do not change the result. One failing row does not stop the loop, and
        /// inserts it made before failing are not undone here.
        /// </summary>
        protected override bool ImportRows(SQLiteDB db, long activity_id, RequestModel requestModel, ISheet sheet, int headerRowNum, Dictionary<string, int> headerTemplates, SQLiteCommand selectSportsmanCommand, SQLiteCommand insertSportsmanRequestCommand, SQLiteCommand insertTeamCommand, SQLiteCommand insertTeamActivityCommand, SQLiteCommand insertSportsmanTeamCommand, SQLiteCommand insertSportsmanCommand, IImportContext context)
        {
            try
            {
                sheet.ForceFormulaRecalculation = true;
                int failureCount = 0;
                bool teamEventRow = false;
                // Competition ids from the rows that had one, in row order and with repeats,
                // handed to the context at the end.
                List<int> competitionIds = new List<int>();

                var logService = Module.Get<ILogService>();

                // Only logs; unlike the zero-id case, it does not add to failureCount.
                Action<Exception> addImportFailure = ex =>
                {
                    #region Log

                    logService.Error(ex);
                    #endregion
                };

                // Must come before the loop: it creates the commands used below and replaces
                // headerTemplates with the merged map that every cell lookup uses.
                headerTemplates = CreateCommands(db, sheet.GetRow(headerRowNum), headerTemplates);

                // Rows are read as sheet.GetRow(i - 1), from the row below the header row to the
                // last, and the loop stops at the first row whose text is blank.
                for (int i = headerRowNum + 2; i <= sheet.LastRowNum + 1; i++)
                {
                    // GetRow returns null for a row that was never created, and RowToStrEx turns
                    // that into an empty string, so a gap in the sheet also ends the import.
                    // Example: headerRowNum 0 starts i at 2 and reads row 1 first.
                    if (RowToStrEx(sheet.GetRow(i - 1)).Trim().Length == 0) break;

                    // A fresh model per row; on failure it goes into the log state as built so
                    // far.
                    GaldeDex.DataObjects.Model.SportsmanAttributeModel sportsman = new GaldeDex.DataObjects.Model.SportsmanAttributeModel();

                    try
                    {
                        gender = FindGender(sheet.GetRow(i - 1).GetCell(headerTemplates[GetKeyForHeaderTemplates(GenderNames)], MissingCellPolicy.CREATE_NULL_AS_BLANK).ToString());

                        sportsmanUuid = sheet.GetRow(i - 1).GetCell(headerTemplates[GetKeyForHeaderTemplates(SportsmanUuids)], MissingCellPolicy.CREATE_NULL_AS_BLANK).ToString();

                        var resolved = Resolve(GetCellValues(headerTemplates, sheet.GetRow(i - 1), headerRowNum), new Dictionary<string, string>(), addImportFailure);
                        sportsman.SportsmanId = (long)InsertToSportsman(db, insertSportsmanCommand, resolved, requestModel);

                        // The event code counts as a team event when splitting it on spaces yields
                        // more than one part: "A 1" gives two parts and true, while "A1" or an
                        // empty cell gives one part and false.
                        teamEventRow = sheet.GetRow(i - 1).GetCell(headerTemplates[GetKeyForHeaderTemplates(EventCodes)], MissingCellPolicy.CREATE_NULL_AS_BLANK).ToString().Split(' ').Length > 1;

                        athledenames = sheet.GetRow(i - 1).GetCell(headerTemplates[GetKeyForHeaderTemplates(AthledeNames)], MissingCellPolicy.CREATE_NULL_AS_BLANK).ToString();

                        // Team-event rows stop here, after the sportsman insert above has already
                        // run, so they get a sportsman but no request, participant or fight.
                        if (teamEventRow) continue;

                        InsertToSportsmanRequest(db, insertSportsmanRequestCommand, activity_id, resolved["request_num"], sportsman.SportsmanId);
                        // The id read after the request insert serves as sportsman.Id for the rest
                        // of the row; 0 counts as a failed row.
                        sportsman.Id = db.SelectInsertedRowId();

                        if (sportsman.Id == 0)
                        {
                            failureCount++;
                            continue;
                        }

                        // The competition link is optional: it is written only when the sheet has
                        // the competition id column and the cell parses as an integer.
                        if (headerTemplates.Keys.Contains(GetKeyForHeaderTemplates(CompetitionIds)) && int.TryParse(sheet.GetRow(i - 1).GetCell(headerTemplates[GetKeyForHeaderTemplates(CompetitionIds)], MissingCellPolicy.CREATE_NULL_AS_BLANK).ToString(), out int competitionId))
                        {
                            insertCompetitionCommand.Parameters["competition_id"].Value = competitionId;
                            // The url column is indexed directly, so a sheet without
                            // "competition_url" makes such a row throw after its request was
                            // inserted.
                            insertCompetitionCommand.Parameters["competition_ext_url"].Value = sheet.GetRow(i - 1).GetCell(headerTemplates["competition_url"], MissingCellPolicy.CREATE_NULL_AS_BLANK).ToString();
                            // The tag records the id from the request insert and the row's uuid,
                            // with sportsman_ext_id fixed at "0".
                            insertCompetitionCommand.Parameters["competition_ext_tags"].Value = $"<sportsmenGet id=\"{sportsman.Id}\" sportsman_uuid=\"{sportsmanUuid}\" sportsman_ext_id=\"0\" />";

                            insertCompetitionCommand.ExecuteNonQuery();

                            competitionIds.Add(competitionId);
                        }

                        selectExportedItemCommand.Parameters["activity_id"].Value = activity_id;
                        selectExportedItemCommand.Parameters["item_id"].Value = sportsman.Id;

                        // Participant, fight and oppositions are created only when no
                        // exported_item row matches this activity and this id; rows already
                        // exported keep their request and competition link but get nothing more.
                        if (Convert.ToInt32(selectExportedItemCommand.ExecuteScalar()) == 0)
                        {
                            selectCompetitionByActivityCommand.Parameters["activity_id"].Value = activity_id;
                            int competition_id = Convert.ToInt32(selectCompetitionByActivityCommand.ExecuteScalar());

                            // A negative stored id is used by its absolute value: -12 becomes 12.
                            if (competition_id < 0)
                            {
                                competition_id = -1 * competition_id;
                            }

                            selectSportsmanByUuidCommand.Parameters["sportsman_uuid"].Value = sportsmanUuid;
                            int sportsmanId = Convert.ToInt32(selectSportsmanByUuidCommand.ExecuteScalar());

                            selectFightTypeByCompetitionIdCommand.Parameters["competition_id"].Value = competition_id;
                            int fightType = Convert.ToInt32(selectFightTypeByCompetitionIdCommand.ExecuteScalar());

                            // The discipline entry is looked up with the id from the request
                            // insert as team_id and the Forms discipline id.
                            selectSportsmanDisciplineByIdCommand.Parameters["sportsman_id"].Value = sportsman.Id;
                            selectSportsmanDisciplineByIdCommand.Parameters["discipline_id"].Value = (int)SportsmanDisciplineIds.Forms;
                            int sportsmanDisciplineId = Convert.ToInt32(selectSportsmanDisciplineByIdCommand.ExecuteScalar());

                            selectParticipantByNameCommand.Parameters["sportsman_discipline_id"].Value = sportsmanDisciplineId;
                            selectParticipantByNameCommand.Parameters["activity_id"].Value = activity_id;
                            selectParticipantByNameCommand.Parameters["competition_id"].Value = competition_id;
                            // A result of 0 means no participant exists yet, so one is inserted;
                            // otherwise the existing one is reused, so repeated rows for the same
                            // entry share a participant.
                            long participantId = Convert.ToInt64(selectParticipantByNameCommand.ExecuteScalar());

                            if (participantId == 0)
                            {
                                insertParticipantCommand.Parameters["activity_id"].Value = activity_id;
                                insertParticipantCommand.Parameters["competition_id"].Value = competition_id;
                                insertParticipantCommand.Parameters["sportsman_discipline_id"].Value = sportsmanDisciplineId;

                                insertParticipantCommand.ExecuteNonQuery();

                                // LastInsertRowId must be read right after the insert, before any
                                // other insert on the connection changes it.
                                participantId = db.LastInsertRowId;
                            }

                            // Each character of the match number is replaced by its name from
                            // dictionaryMatchNames, if it has one, and the results are joined with
                            // spaces: with the empty map, "12A" becomes "1 2 A".
                            string matchnumber = sheet.GetRow(i - 1).GetCell(headerTemplates[GetKeyForHeaderTemplates(Matchnumbers)], MissingCellPolicy.CREATE_NULL_AS_BLANK).ToString(),
                                   matchnumberconverted = string.Join(" ", matchnumber.ToArray().Select(p => dictionaryMatchNames.ContainsKey(p) ? dictionaryMatchNames[p] : p.ToString()));

                            forms = sheet.GetRow(i - 1).GetCell(headerTemplates[GetKeyForHeaderTemplates(Forms)], MissingCellPolicy.CREATE_NULL_AS_BLANK).ToString();

                            insertFightCommand.Parameters["tour"].Value = $"{matchnumberconverted}";

                            // The tag is the starting number as an integer, with ";exhibition"
                            // appended for exhibition fights: "7" gives "7;exhibition" or "7". A
                            // blank or non-numeric starting number makes Convert.ToInt32 throw, so
                            // the row fails after its participant exists but before the fight is
                            // inserted.
                            if (fightType == (int)FightType.Exhibition) insertFightCommand.Parameters["tag"].Value = $"{Convert.ToInt32(sheet.GetRow(i - 1).GetCell(headerTemplates["starting_number"], MissingCellPolicy.CREATE_NULL_AS_BLANK).ToString())};exhibition";
                            else insertFightCommand.Parameters["tag"].Value = $"{Convert.ToInt32(sheet.GetRow(i - 1).GetCell(headerTemplates["starting_number"], MissingCellPolicy.CREATE_NULL_AS_BLANK).ToString())}";

                            insertFightCommand.ExecuteNonQuery();

                            // Both oppositions below attach to this fight.
                            long fightId = db.LastInsertRowId;

                            #region ForMark1

                            // A non-empty mark1 cell adds a Blue opposition and a non-empty mark2
                            // cell a Red one, both for the same participant and with the same
                            // points; if both are empty, the fight has no oppositions.
                            if (!string.Equals((sheet.GetRow(i - 1).GetCell(headerTemplates[GetKeyForHeaderTemplates(Mark1)], MissingCellPolicy.CREATE_NULL_AS_BLANK)).ToString(), string.Empty))
                            {
                                insertOppositionCommand.Parameters["fight_id"].Value = fightId;
                                insertOppositionCommand.Parameters["participant_id"].Value = participantId;
                                insertOppositionCommand.Parameters["category_ext_id"].Value = forms;
                                insertOppositionCommand.Parameters["color"].Value = GaldeDex.DataObjects.Model.ColorType.Blue.ToString();
                                // The points parameter gets a dot as decimal separator and the tag
                                // gets a comma: "8,5" is stored as "8.5" and tagged as "8,5".
                                insertOppositionCommand.Parameters["points"].Value = sheet.GetRow(i - 1).GetCell(headerTemplates["points"], MissingCellPolicy.CREATE_NULL_AS_BLANK).ToString().Trim().Replace(",", ".");
                                var points = sheet.GetRow(i - 1).GetCell(headerTemplates["points"], MissingCellPolicy.CREATE_NULL_AS_BLANK).ToString().Trim().Replace(",", ".").Replace('.', ',');
                                // Tag fields are separated by semicolons; the last field is
                                // "cForms" for this opposition and "BPat" for the Red one.
                                insertOppositionCommand.Parameters["tag"].Value = $"{comonas};{points};red=1;blue=1;{cscore};{fpoints};cForms";
                                insertOppositionCommand.ExecuteNonQuery();
                            }

                            #endregion ForMark1

                            #region ForMark2

                            if (!string.Equals((sheet.GetRow(i - 1).GetCell(headerTemplates[GetKeyForHeaderTemplates(Mark2)], MissingCellPolicy.CREATE_NULL_AS_BLANK)).ToString(), string.Empty))
                            {
                                insertOppositionCommand.Parameters["fight_id"].Value = fightId;
                                insertOppositionCommand.Parameters["participant_id"].Value = participantId;
                                insertOppositionCommand.Parameters["category_ext_id"].Value = forms;
                                insertOppositionCommand.Parameters["color"].Value = GaldeDex.DataObjects.Model.ColorType.Red.ToString();
                                insertOppositionCommand.Parameters["points"].Value = sheet.GetRow(i - 1).GetCell(headerTemplates["points"], MissingCellPolicy.CREATE_NULL_AS_BLANK).ToString().Trim().Replace(",", ".");
                                var points = sheet.GetRow(i - 1).GetCell(headerTemplates["points"], MissingCellPolicy.CREATE_NULL_AS_BLANK).ToString().Trim().Replace(",", ".").Replace('.', ',');
                                insertOppositionCommand.Parameters["tag"].Value = $"{comonas};{points};red=1;blue=1;{cscore};{fpoints};BPat";
                                insertOppositionCommand.ExecuteNonQuery();
                            }

                            #endregion ForMark2

                            // Counted for every row that gets this far, whether or not an
                            // opposition was inserted.
                            _kyrugi++;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The log state holds the row index and the sportsman model as built so
                        // far.
                        OnException(ex, (new { i, sportsman }));
                        addImportFailure(ex);
                    }
                }

                #region Remove Entire And Free Spars Kyrugi Participant

                // Runs once after all rows, over every participant of the activity, not just those
                // added by this import.
                selectParticipantsByActivityIdRemoveCommmand.Parameters["id"].Value = activity_id;
                using (var reader = selectParticipantsByActivityIdRemoveCommmand.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Only participants of discipline 517 with no oppositions are removed: 517
                        // with 0 oppositions is deleted, 517 with 2 is kept, and any other
                        // discipline is kept.
                        if (reader.GetInt32(reader.GetOrdinal("discipline_id")) != 517 || reader.GetInt32(reader.GetOrdinal("oppositions")) > 0) continue;
                        deleteParticipantCommand.Parameters["participant_id"].Value = reader.GetInt32(reader.GetOrdinal("participant_id"));
                        deleteParticipantCommand.ExecuteNonQuery();

                        // The second delete then removes any other participant rows that share
                        // that discipline entry, competition and activity.
                        deleteParticipantIdsCommand.Parameters["sportsman_discipline_id"].Value = reader.GetInt32(reader.GetOrdinal("sportsman_discipline_id"));
                        deleteParticipantIdsCommand.Parameters["competition_id"].Value = reader.GetInt32(reader.GetOrdinal("competition_id"));
                        deleteParticipantIdsCommand.Parameters["activity_id"].Value = activity_id;
                        deleteParticipantIdsCommand.ExecuteNonQuery();
                    }
                }

                #endregion

                #region Check For Compilation

                // On this route the cast requires the context to be an ImportContext; other routes
                // and a null context skip this step.
                if (context != null && context.ImportContextRoute == "Competitions")
                {
                    ((ImportContext)context).LeadCompetitionIds(activity_id, competitionIds);
                }

                #endregion

                return failureCount == 0;
            }
            catch
            {
                throw;
            }
            finally
            {
                // Runs on success and failure alike; afterwards the command fields still point at
                // disposed commands until CreateCommands runs again.
                _commands.ForEach(c => c.Dispose());
                _commands.Clear();
            }
        }

        /// <summary>
        /// Adds six working columns to dt, then, for each row with a recognised style, picks a
        /// discipline id from phrases in discipline_str and inserts the row with
        /// commandSportDisciplineInsert. The table must already have the style, sex, weight_from
        /// and weight_to columns read here, and must not already have the six added, since Add
        /// throws on a duplicate column name.
        /// </summary>
        protected override void ImportSportDisciplines(SQLiteDB db, DataTable dt, long agecat_id, SQLiteCommand commandSportDisciplineInsert)
        {
            try
            {
                dt.Columns.Add(new DataColumn { DataType = typeof(long), ColumnName = "agecat_id", DefaultValue = agecat_id });
                dt.Columns.Add(new DataColumn { DataType = typeof(long), ColumnName = "discipline_id" });
                dt.Columns.Add(new DataColumn { DataType = typeof(string), ColumnName = "discipline_str" });
                dt.Columns.Add(new DataColumn { DataType = typeof(long), ColumnName = "weight_id" });
                dt.Columns.Add(new DataColumn { DataType = typeof(string), ColumnName = "weight_str" });
                dt.Columns.Add(new DataColumn { DataType = typeof(long), ColumnName = "competitions_id" });

                for (int i = 0; i <= dt.Rows.Count - 1; i++)
                {
                    string style = dt.Rows[i]["style"].ToString().Trim();

                    // Rows with a blank or "незар" style are only renamed in the table; they are
                    // never inserted.
                    if (style.Length == 0) dt.Rows[i]["style"] = "Без стиля";
                    else if (style == "незар") dt.Rows[i]["style"] = "Нет стилевой принадлежности";
                    else
                    {
                        try
                        {
                            // The five checks run independently, so a later match overwrites an
                            // earlier one: text holding both "демонстрационные" and "свободный
                            // спарринг" ends with 517.
                            if (dt.Rows[i]["discipline_str"].ToString().Trim().IndexOf("изолированные формы") > -1)
                            {
                                dt.Rows[i]["discipline_id"] = 515;
                            }
                            if (dt.Rows[i]["discipline_str"].ToString().Trim().IndexOf("демонстрационные") > -1)
                            {
                                dt.Rows[i]["discipline_id"] = 589;
                            }
                            if (dt.Rows[i]["discipline_str"].ToString().Trim().IndexOf("свободный спарринг") > -1)
                            {
                                dt.Rows[i]["discipline_id"] = 517;
                            }
                            if (dt.Rows[i]["discipline_str"].ToString().Trim().IndexOf("силовое единоборство") > -1)
                            {
                                dt.Rows[i]["discipline_id"] = 588;
                            }
                            if (dt.Rows[i]["discipline_str"].ToString().Trim().IndexOf("технические дисциплины") > -1)
                            {
                                dt.Rows[i]["discipline_id"] = 519;
                            }

                            // A row whose discipline_id matches none of the five ids is skipped
                            // without an insert.
                            if (dt.Rows[i]["discipline_id"].ToString() != "515" && dt.Rows[i]["discipline_id"].ToString() != "589" && dt.Rows[i]["discipline_id"].ToString() != "517" && dt.Rows[i]["discipline_id"].ToString() != "588" && dt.Rows[i]["discipline_id"].ToString() != "519")
                            {
                                continue;
                            }
                            
                            dt.Rows[i]["style"] = style;
                            // weight_id is the text of weight_from followed by the converted
                            // weight_to, parsed as one integer; text that does not parse throws,
                            // and the row is logged and skipped.
                            dt.Rows[i]["weight_id"] = Convert.ToInt32(dt.Rows[i]["weight_from"].ToString() + Utils.ChangePointSymbol(dt.Rows[i]["weight_to"].ToString(), 1));

                            commandSportDisciplineInsert.Parameters["agecat_id"].Value = dt.Rows[i]["agecat_id"];
                            commandSportDisciplineInsert.Parameters["style"].Value = style;
                            commandSportDisciplineInsert.Parameters["discipline_id"].Value = dt.Rows[i]["discipline_id"];
                            commandSportDisciplineInsert.Parameters["discipline_str"].Value = dt.Rows[i]["discipline_str"];
                            commandSportDisciplineInsert.Parameters["sex"].Value = dt.Rows[i]["sex"];
                            commandSportDisciplineInsert.Parameters["weight_id"].Value = dt.Rows[i]["weight_id"];
                            commandSportDisciplineInsert.Parameters["weight_str"].Value = dt.Rows[i]["weight_str"];
                            commandSportDisciplineInsert.Parameters["fight_system_id"].Value = 4;

                            commandSportDisciplineInsert.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
                            #region Log
                            // A failure in one row is logged, and the loop goes on with the next
                            // row.
                            var logService = Module.Get<ILogService>();
                            logService.Error(ex);

                            #endregion
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
