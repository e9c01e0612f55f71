using System;
using System.Collections.Generic;

namespace PaintDotNet.Collections
{
    internal static class EnumerableAnyNullExtensions
    {
        /// <summary>
        /// True where at least one item of the sequence is null; the sequence itself must not be.
        /// </summary>
        public static bool AnyNull<T>(this IEnumerable<T> items)
            where T : class
        {
            ArgumentNullException.ThrowIfNull(items);

            foreach (T item in items)
            {
                if (item is null)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
