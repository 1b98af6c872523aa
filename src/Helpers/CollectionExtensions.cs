using System.Collections.Generic;
using System.Linq;

namespace GaldeDex.Helpers
{
    /// <summary>
    /// Helpers on collections of models.
    /// </summary>
    internal static class CollectionExtensions
    {
        /// <summary>
        /// Replaces the content of target with the items of source (the items are shared, not copied).
        /// </summary>
        internal static void Assign<T>(this ICollection<T> target, IEnumerable<T> source)
        {
            var items = source.ToList();
            target.Clear();
            foreach (var item in items)
                target.Add(item);
        }

        /// <summary>
        /// Adds the items of source at the end of target.
        /// </summary>
        internal static void AddRange<T>(this ICollection<T> target, IEnumerable<T> source)
        {
            foreach (var item in source.ToList())
                target.Add(item);
        }
    }
}
