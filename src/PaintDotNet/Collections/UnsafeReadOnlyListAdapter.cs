/*
 * Generic factory: T is written once, and TAccessor is inferred from the accessor argument when
 * Create builds the two-parameter adapter.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.Collections
{
    internal static class UnsafeReadOnlyListAdapter<T>
        where T : struct
    {
        public static unsafe UnsafeReadOnlyListAdapter<T, TAccessor> Create<TAccessor>(
            void* pList,
            int count,
            TAccessor accessor)
            where TAccessor : IUnsafeElementAccessor<T>
        {
            return new UnsafeReadOnlyListAdapter<T, TAccessor>(pList, count, accessor);
        }
    }
}
