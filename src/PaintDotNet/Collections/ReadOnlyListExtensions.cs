using System;
using System.Collections.Generic;

namespace PaintDotNet.Collections;

internal static class ReadOnlyListExtensions
{
    /// <summary>
    /// Projects each element into a new read-only list of the same count and order. The projection
    /// is taken now, so later changes to the source (a pooled list that is reused, say) do not show
    /// in the result.
    /// </summary>
    public static IReadOnlyList<TResult> SelectRO<T, TResult>(this IReadOnlyList<T> source, Func<T, TResult> selector)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(selector);

        int count = source.Count;
        if (count == 0)
        {
            return Array.Empty<TResult>();
        }

        var result = new TResult[count];
        for (int i = 0; i < count; ++i)
        {
            result[i] = selector(source[i]);
        }

        return result;
    }
}
