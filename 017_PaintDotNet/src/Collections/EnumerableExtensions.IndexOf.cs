namespace PaintDotNet.Collections;

internal static partial class EnumerableExtensions
{
    /// <summary>
    /// The position in enumeration order of the first item equal to <paramref name="item"/> (by the
    /// default equality), or -1 when there is none.
    /// </summary>
    internal static int IndexOf<T>(this IEnumerable<T> items, T item)
    {
        return items.IndexOf(item, EqualityComparer<T>.Default);
    }

    /// <summary>
    /// The position in enumeration order of the first item that matches, or -1 when none does.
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
