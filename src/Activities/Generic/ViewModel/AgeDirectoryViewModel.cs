/*
 * Binds the directory dialog to the activity's age categories: rows are taken from and handed back
 * to the parent's AgeItems and written to the Age table.
 */
using System.Collections.ObjectModel;
using GaldeDex.Activities.Generic.MVVM;
using GaldeDex.DataObjects.Model;

namespace GaldeDex.Activities.Generic.ViewModel
{
    /// <summary>
    /// The age categories of the activity (table Age).
    /// </summary>
    public class AgeDirectoryViewModel : DirectoryViewModel<IAgeModel>
    {
        protected override ObservableCollection<IAgeModel> ParentItems
        {
            get { return ((ISportDisciplineActivityViewModel)ParentActivity).AgeItems; }
        }

        protected override string TableName
        {
            get { return "Age"; }
        }

        protected override IAgeModel CreateItem(long? activityId)
        {
            // The new row carries the activity id that the base Add passes in, and it is
            // initialized before it is returned.
            var item = new AgeModel { ActivityId = activityId };
            item.Initialize();
            return item;
        }
    }
}
