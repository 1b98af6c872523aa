/*
 * Supplies the generic directory base with the win-reason rows. It reads them from the parent
 * activity's collection, names the table "WinReason", and builds new rows tied to an activity.
 */
using System.Collections.ObjectModel;
using GaldeDex.DataObjects.Model;

namespace GaldeDex.Activities.Generic.ViewModel
{
    /// <summary>
    /// The win reasons of the activity (table WinReason).
    /// </summary>
    public class WinReasonDirectoryViewModel : DirectoryViewModel<IWinReasonModel>
    {
        protected override ObservableCollection<IWinReasonModel> ParentItems
        {
            // The cast throws InvalidCastException when the parent activity does not implement
            // IWinReasonModelProvider.
            get { return ((IWinReasonModelProvider)ParentActivity).WinReasonItems; }
        }

        protected override string TableName
        {
            get { return "WinReason"; }
        }

        protected override IWinReasonModel CreateItem(long? activityId)
        {
            var item = new WinReasonModel { ActivityId = activityId };
            item.Initialize();
            return item;
        }
    }
}
