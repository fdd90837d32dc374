using System;
using System.Collections.Generic;
using System.Linq;

namespace com.cyvotro.twelve.Windows.Utility.Extensions
{
    /// <summary>
    /// extensions of sequences
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// the items of a tree, depth first: each item followed by the items below it
        /// </summary>
        /// <param name="source"></param>
        /// <param name="children">the items directly below an item; null for none</param>
        /// <returns></returns>
        public static IEnumerable<T> RecursiveSelect<T>(this IEnumerable<T> source, Func<T, IEnumerable<T>> children)
        {
            foreach (var item in source)
            {
                yield return item;
                foreach (var child in (children(item) ?? Enumerable.Empty<T>()).RecursiveSelect(children))
                {
                    yield return child;
                }
            }
        }
    }
}
