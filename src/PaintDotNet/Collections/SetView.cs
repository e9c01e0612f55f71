/*
 * Creates empty set views backed by immutable hash sets, using the default equality comparer or a
 * given one, each passed through ToSetView.
 */
using System.Collections.Generic;
using System.Collections.Immutable;

namespace PaintDotNet.Collections
{
    internal static class SetView
    {
        public static ISetView<T> Create<T>()
        {
            ISet<T> set = ImmutableHashSet.Create<T>();
            return set.ToSetView();
        }

        public static ISetView<T> Create<T>(IEqualityComparer<T> comparer)
        {
            ISet<T> set = ImmutableHashSet.Create<T>(comparer);
            return set.ToSetView();
        }
    }
}
