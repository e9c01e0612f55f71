using System.Collections.Generic;

namespace PaintDotNet.Collections
{
    /// <summary>
    /// Helpers for lists of any type. The callers build their lists through these helpers, so a
    /// list type of unmanaged elements is made in one place.
    /// </summary>
    internal static partial class ListUtil
    {
        /// <summary>
        /// A new, empty list of the given type of unmanaged elements.
        /// </summary>
        public static TList NewHelperUnmanaged<T, TList>()
            where T : unmanaged
            where TList : IList<T>, new()
        {
            return new TList();
        }
    }
}
