/*
 * Gives the activity, its win-reason items and a way to pick the default reason from among them.
 */
using System.Collections.ObjectModel;

namespace GaldeDex.DataObjects.Model
{
    public interface IWinReasonModelProvider
    {
        IActivityModel Activity { get; }

        ObservableCollection<IWinReasonModel> WinReasonItems { get; }

        IWinReasonModel ResolveDefaultWinReason();
    }
}
