/*
 * Extends the activity document with observable lists of ages, sexes and disciplines that views
 * can bind to.
 */
using GaldeDex.DataObjects.Model;
using System.Collections.ObjectModel;

namespace GaldeDex.Activities.Generic.MVVM
{
    public interface ISportDisciplineActivityViewModel : IActivityDocumentContent
    {
        ObservableCollection<IAgeModel> AgeItems { get; }
        ObservableCollection<ISexModel> SexItems { get; }
        ObservableCollection<IDisciplineModel> SportDisciplineItems { get; }
    }
}
