using System;
using System.Collections.Generic;

namespace PaintDotNet.Collections;

internal static class EnumerableUtil
{
    /// <summary>
    /// A sequence holding just <paramref name="item"/>.
    /// </summary>
    public static IEnumerable<T> One<T>(this T item)
    {
        return [item];
    }

    /// <summary>
    /// Runs <paramref name="action"/> on each item in turn, on the calling thread.
    /// </summary>
    public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
    {
        ArgumentNullException.ThrowIfNull(items);
        ArgumentNullException.ThrowIfNull(action);

        foreach (T item in items)
        {
            action(item);
        }
    }
}
