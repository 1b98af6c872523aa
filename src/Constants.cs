/*
 * Holds names shared across the program: the SQLite provider name, the keys of two dialog
 * services, and the column names of fight and attempt rows. Each value is a compile-time constant,
 * so every use reads the same string. A column name changed here changes it for each query that
 * takes it, and it must still match the database's column.
 */
namespace GaldeDex
{
    /// <summary>
    /// Names and values shared by several parts of the program.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// The country of an imported sportsman whose request names none: none, as no file of the
        /// program gives one.
        /// </summary>
        internal const string CountryID = null;
        /// <summary>
        /// The invariant name under which the System.Data.SQLite library registers its ADO.NET
        /// provider.
        /// </summary>
        internal const string SQLiteProviderName = "System.Data.SQLite";

        /// <summary>
        /// Services are looked up by this exact string, so it must equal the name the service was
        /// registered under.
        /// </summary>
        internal const string OPEN_COMPETITION_DIALOG_SERVICE_NAME = "OpenCompetitionDialogService";
        internal const string IMPORT_DIALOG_SERVICE_NAME = "ImportFileDialogService";
        /// <summary>
        /// Fight and attempt rows share the names id, extid, activity_id, sport_discipline_id, num
        /// and is_done, so the same string appears under both prefixes.
        /// </summary>
        internal const string COLUMN_FIGHT_ID_NAME = "id";
        internal const string COLUMN_FIGHT_EXTID = "extid";
        internal const string COLUMN_FIGHT_ACTIVITYID = "activity_id";
        internal const string COLUMN_FIGHT_DISCIPLINEID = "sport_discipline_id";
        internal const string COLUMN_FIGHT_TEAMBLUE = "teamblue";
        internal const string COLUMN_FIGHT_TEAMRED = "teamred";
        internal const string COLUMN_FIGHT_FIGHTBLUE = "fightblue";
        internal const string COLUMN_FIGHT_FIGHTRED = "fightred";
        internal const string COLUMN_FIGHT_WINNERTEAM = "winnerteam";
        internal const string COLUMN_FIGHT_SCOREBLUE = "scoreblue";
        internal const string COLUMN_FIGHT_SCORERED = "scorered";
        internal const string COLUMN_FIGHT_ABSENCEBLUE = "absenceblue";
        internal const string COLUMN_FIGHT_ABSENCERED = "absencered";
        /// <summary>
        /// Two distinct columns, winreason and winreason_id; renaming one constant's value leaves
        /// the other column as it is.
        /// </summary>
        internal const string COLUMN_FIGHT_WINREASON = "winreason";
        internal const string COLUMN_FIGHT_WINREASONID = "winreason_id";
        internal const string COLUMN_FIGHT_DAY = "day";
        internal const string COLUMN_FIGHT_COURT = "court";
        internal const string COLUMN_FIGHT_ROUND = "round";
        /// <summary>
        /// The column is rounds, not round; round below is a different column of the same row.
        /// </summary>
        internal const string COLUMN_FIGHT_TOTALROUNDS = "rounds";
        internal const string COLUMN_FIGHT_DENOMINATOR = "denominator";
        internal const string COLUMN_FIGHT_NUMROUND = "numround";
        internal const string COLUMN_FIGHT_NUM = "num";
        /// <summary>
        /// The column is internalnum, separate from num, which COLUMN_FIGHT_NUM names.
        /// </summary>
        internal const string COLUMN_FIGHT_NUMINTERNAL = "internalnum";
        internal const string COLUMN_FIGHT_THIRDPLACE = "thirdplace";
        internal const string COLUMN_FIGHT_ISDONE = "is_done";
        internal const string COLUMN_FIGHT_ISACTIVE = "is_active";
        internal const string COLUMN_ATTEMPT_ID_NAME = "id";
        internal const string COLUMN_ATTEMPT_EXTID = "extid";
        internal const string COLUMN_ATTEMPT_ACTIVITYID = "activity_id";
        internal const string COLUMN_ATTEMPT_DISCIPLINEID = "sport_discipline_id";
        internal const string COLUMN_ATTEMPT_ATTEMPTID = "attempt_id";
        internal const string COLUMN_ATTEMPT_TEAMID = "team_id";
        internal const string COLUMN_ATTEMPT_NUM = "num";
        internal const string COLUMN_ATTEMPT_POINTS = "points";
        internal const string COLUMN_ATTEMPT_ISDONE = "is_done";
    }
}
