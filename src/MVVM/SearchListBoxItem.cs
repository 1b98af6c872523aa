/*
 * Contract for items that a search list can match against typed input. The match rule comes in as
 * a delegate that also gives a weight. The internal delegates take a ListCollectionView for
 * grouping checks, index lookup and setting a comparer.
 */
using GaldeDex.MVVM.Converters;

namespace GaldeDex.MVVM
{
    public interface ISearchItem 
    {
        string Title { get; }

        /// <summary>
        /// The out weight passes on the weight that the match delegate gives.
        /// </summary>
        bool IsMatching(IsMatchingDelegate match, string inputValue, out int weight);
    }

    internal delegate bool IsGroupingDelegate(System.Windows.Data.ListCollectionView view);
    internal delegate int InternalIndexOfDelegate(System.Windows.Data.ListCollectionView view, object item);
    internal delegate void SetActiveComparerDelegate(System.Windows.Data.ListCollectionView view, System.Collections.IComparer value);
    public delegate bool IsMatchingDelegate(string originalValue, string inputValue, out int weight);
}
