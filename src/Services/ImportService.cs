using System.Collections.Generic;
using GaldeDex.Data;
using GaldeDex.DataObjects.Json.Get;
using GaldeDex.DataObjects.Model;

namespace GaldeDex.Services
{
    /// <summary>
    /// Imports a table from a file into the database for one activity and returns whether it
    /// succeeded.
    /// </summary>
    internal delegate bool ImportSourceDelegate(SQLiteDB db, long activity_id, string tableName, string filePath);
    internal delegate void ImportDelegate(string filePath);

    /// <summary>
    /// Imports data into a SQLite database from files or from the site.
    /// </summary>
    internal interface IImportService
    {
        /// <summary>
        /// The check calls validate the file before its data is imported.
        /// </summary>
        void CheckMetadata(SQLiteDB db, string filePath);
        
        void CheckTablesSchema(SQLiteDB db, string filePath);

        void ImportDictionaries(SQLiteDB db, long activity_id, ulong activity_type, string filePath);

        void ImportInitialData(SQLiteDB db, string filePath);

        /// <summary>
        /// Imports a request file by a template; the result reports success.
        /// </summary>
        bool ImportRequest(SQLiteDB db, IActivityModel activityModel, string filePath, string requestTemplateFilePath, IImportContext context);

        /// <summary>
        /// Imports the given site competition for the listed activity ids.
        /// </summary>
        bool ImportSite(SQLiteDB db, IActivityModel activityModel, CompetitionObject comp, IList<long?> activities, Activities.Generic.Model.ImportSiteContext importContext);
    }
}
