using System;
using System.Collections.Generic;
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
    }
}
