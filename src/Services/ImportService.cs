using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using GaldeDex.Activities.Fight.Model.Import;
using GaldeDex.Activities.Generic.Model;
using GaldeDex.Data;
using GaldeDex.Data.Model;
using GaldeDex.DataObjects.Json.Get;
using GaldeDex.DataObjects.Json.Post;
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
        bool ImportSite(SQLiteDB db, IActivityModel activityModel, CompetitionObject comp, IList<long?> activities, IImportContext importContext);
    }

    /// <summary>
    /// Hands each import on to the import model of the activity's kind.
    /// </summary>
    internal sealed class ImportService : IImportService
    {
        public const string ServiceName = "ImportService";

        /// <summary>
        /// The import model of each activity kind, by the activity's name in the catalogue.
        /// </summary>
        private static readonly Dictionary<string, Type> ImportModels = new Dictionary<string, Type>
        {
            { "kerugi", typeof(KerugiImportModel) },
            { "hyeong", typeof(HyeongImportModel) },
            { "matsogi", typeof(MatsogiImportModel) },
            { "team.kerugi", typeof(KerugiImportModel) },
            { "team.hyeong", typeof(HyeongImportModel) },
            { "team.matsogi", typeof(MatsogiImportModel) },
        };

        private static ImportModel CreateImportModel(ulong activity_type)
        {
            var activity = ((ActivityString)activity_type).ActivityItem;
            Type type;
            if (activity == null || !ImportModels.TryGetValue(activity.Name, out type))
                throw new ArgumentOutOfRangeException(nameof(activity_type));
            return (ImportModel)Activator.CreateInstance(type);
        }

        /// <summary>
        /// The database's metadata is read again and the file must open as a workbook.
        /// </summary>
        public void CheckMetadata(SQLiteDB db, string filePath)
        {
            db.RefreshMetadata();
            string sheetDir;
            GaldeDexOffice.Open(filePath, out sheetDir).Close();
        }

        /// <summary>
        /// The tables' descriptions are brought up to date and the file must open as a workbook.
        /// </summary>
        public void CheckTablesSchema(SQLiteDB db, string filePath)
        {
            db.CheckAllTables();
            string sheetDir;
            GaldeDexOffice.Open(filePath, out sheetDir).Close();
        }

        /// <summary>
        /// The file's name is the table it fills, e.g. "win_reason.xlsx".
        /// </summary>
        public void ImportDictionaries(SQLiteDB db, long activity_id, ulong activity_type, string filePath)
        {
            CreateImportModel(activity_type).ImportDictionary(db, activity_id, Path.GetFileNameWithoutExtension(filePath), filePath);
        }

        /// <summary>
        /// The file goes to every activity of the database whose kind has an import.
        /// </summary>
        public void ImportInitialData(SQLiteDB db, string filePath)
        {
            foreach (DataRow activity in db.Select("SELECT [id], [type] FROM [Activity]").Rows)
            {
                var activity_type = Convert.ToUInt64(activity["type"]);
                var item = ((ActivityString)activity_type).ActivityItem;
                if (item != null && ImportModels.ContainsKey(item.Name))
                    ImportDictionaries(db, Convert.ToInt64(activity["id"]), activity_type, filePath);
            }
        }

        /// <summary>
        /// The template is the plan that distributes the participants over the mats; what applied it
        /// after the import (OnApplyPlans) exists nowhere in the program, so it is not read.
        /// </summary>
        public bool ImportRequest(SQLiteDB db, IActivityModel activityModel, string filePath, string requestTemplateFilePath, IImportContext context)
        {
            return CreateImportModel(activityModel.Type).ImportRequest(db, activityModel.Id.Value, new RequestModel(), filePath, context);
        }

        public bool ImportSite(SQLiteDB db, IActivityModel activityModel, CompetitionObject comp, IList<long?> activities, IImportContext importContext)
        {
            return CreateImportModel(activityModel.Type).ImportSite(db, activityModel.Id.Value, comp, activities, activityModel.IsTeam, importContext);
        }
    }
}
