using System;
using System.Collections.Generic;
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
    }
}
