using System;
using System.Collections.Generic;
using System.Data;
using GaldeDex.ViewModel;

namespace GaldeDex.Data {
    /// <summary>
    /// Import options shared across one athlete-list import; AgeCategories starts empty, never
    /// null, and only its contents change.
    /// </summary>
    internal class ImportContext : IImportContext {
        internal ImportContext() {
            this.AgeCategories = new HashSet<long>();
        }

        public HashSet<long> AgeCategories { get; private set; }
        public DateTime? Date { get; set; }

        public Func<SelectOptionViewModel, bool> ShowAgeCatDialog { get; set; }

        public string ImportContextRoute { get; set; }

        /// <summary>
        /// The competitions each activity's import brought requests of.
        /// </summary>
        public Dictionary<long, List<int>> CompetitionIds { get; } = new Dictionary<long, List<int>>();

        internal void LeadCompetitionIds(long activity_id, List<int> competitionIds) {
            CompetitionIds[activity_id] = competitionIds;
        }

        /// <summary>
        /// Filled by whoever knows the layout of the request files; empty, the header captions are
        /// the keys.
        /// </summary>
        public Dictionary<string, int> HeaderTemplates { get; } = new Dictionary<string, int>();

        public DataTable GetImportedSportsmansTable(SQLiteDB db) {
            return db.Select("SELECT s.* FROM [Sportsman] s INNER JOIN [sportsman_request] r ON r.[sportsman_id] = s.[id]");
        }

        public Dictionary<string, int> GetImportedSportsmansHeaderTemplates() {
            return HeaderTemplates;
        }
    }
}
