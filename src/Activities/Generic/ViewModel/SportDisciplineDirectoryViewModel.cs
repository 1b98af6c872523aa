/*
 * Binds the directory dialog to the activity's sport disciplines: rows are taken from and handed
 * back to the parent's SportDisciplineItems and written to the Discipline table.
 */
using System.Collections.ObjectModel;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.DataObjects.Model;

namespace GaldeDex.Activities.Generic.ViewModel
{
    /// <summary>
    /// The sport disciplines of the activity (table Discipline).
    /// </summary>
    public class SportDisciplineDirectoryViewModel : DirectoryViewModel<IDisciplineModel>
    {
        protected override ObservableCollection<IDisciplineModel> ParentItems
        {
            get { return ((ISportDisciplineActivityViewModel)ParentActivity).SportDisciplineItems; }
        }

        protected override string TableName
        {
            get { return "Discipline"; }
        }

        protected override IDisciplineModel CreateItem(long? activityId)
        {
            // The new discipline carries the activity id that the base Add passes in, and it is
            // initialized before it is returned.
            var item = new DisciplineModel { ActivityId = activityId };
            item.Initialize();
            return item;
        }
    }
}
