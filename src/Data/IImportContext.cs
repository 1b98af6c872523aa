using System;
using System.Collections.Generic;
using System.Data;
using GaldeDex.ViewModel;

namespace GaldeDex.Data
{
    /// <summary>
    /// Options used during import: the age categories to take, the date, and a dialog to pick
    /// categories.
    /// </summary>
    public interface IImportContext
    {
        HashSet<long> AgeCategories { get; }

        DateTime? Date { get; }

        Func<SelectOptionViewModel, bool> ShowAgeCatDialog { get; }

        /// <summary>
        /// Where the import comes from; "Competitions" when it brings competitions' requests.
        /// </summary>
        string ImportContextRoute { get; }

        /// <summary>
        /// The sportsmen that requests have brought into the database.
        /// </summary>
        DataTable GetImportedSportsmansTable(SQLiteDB db);

        /// <summary>
        /// The column of each key whose header caption is not the key itself.
        /// </summary>
        Dictionary<string, int> GetImportedSportsmansHeaderTemplates();
    }
}
