using System;
using System.Collections.Generic;

namespace PaintDotNet.Collections
{
    internal static class EnumerableToArrayExtensions
    {
        /// <summary>
        /// A new array of the items, in order: copied in one step from a collection, the shared
        /// empty array when there are none.
        /// </summary>
        public static T[] ToArrayEx<T>(this IEnumerable<T> items)
        {
            ArgumentNullException.ThrowIfNull(items);

            if (items is ICollection<T> collection)
            {
                if (collection.Count == 0)
                {
                    return Array.Empty<T>();
                }

                T[] array = new T[collection.Count];
                collection.CopyTo(array, 0);
                return array;
            }

            return new List<T>(items).ToArray();
        }
    }
}
