using System.Collections.Generic;
using System.Collections.Immutable;

namespace PaintDotNet.Collections
{
    internal static class ImmutableArrayExtensions
    {
        /// <summary>
        /// A snapshot of the items that later changes to the source cannot reach: the source
        /// itself when it already is an immutable array, otherwise a new immutable array of its
        /// items (the source is enumerated once).
        /// </summary>
        public static IReadOnlyList<T> AsOrToImmutableArray<T>(this IEnumerable<T> items)
        {
            if (items is ImmutableArray<T> array)
            {
                return array.IsDefault ? ImmutableArray<T>.Empty : (IReadOnlyList<T>)items;
            }

            return items.ToImmutableArray();
        }
    }
}
