namespace PaintDotNet.Collections;

internal static partial class EnumerableExtensions
{
    /// <summary>
    /// The position in enumeration order of the first item equal to <paramref name="item"/> by the
    /// default comparer, or -1 when there is none.
    /// </summary>
    internal static int IndexOf<T>(this IEnumerable<T> items, T item)
    {
        return IndexOf(items, item, EqualityComparer<T>.Default);
    }

    /// <summary>
    /// The position in enumeration order of the first item that the predicate accepts, or -1 when
    /// there is none (an empty sequence included).
    /// </summary>
    internal static int FirstIndexWhere<T>(this IEnumerable<T> items, Func<T, bool> predicate)
    {
        ArgumentNullException.ThrowIfNull(predicate);

        int i = 0;
        foreach (T item in items)
        {
            if (predicate(item))
            {
                return i;
            }

            ++i;
        }

        return -1;
    }
}
