/*
 * Gives callers a non-generic entry point so T is inferred from the argument when getting a pooled
 * list. Each overload passes its arguments unchanged to PooledList<T>.Get and returns the result
 * typed as IPooledList<T>, which the caller is then responsible for disposing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;

namespace PaintDotNet.Collections;

internal static class PooledList
{
    [Pure]
    public static IPooledList<T> Get<T>(IEnumerable<T> items)
    {
        return PooledList<T>.Get(items);
    }

    [Pure]
    public static IPooledList<T> Get<T>(IReadOnlyList<T> items)
    {
        return PooledList<T>.Get(items);
    }

    [Pure]
    public static IPooledList<T> Get<T>(IReadOnlyList<T> items, int startIndex, int length)
    {
        return PooledList<T>.Get(items, startIndex, length);
    }

    [Pure]
    public static IPooledList<T> Get<T>(T[] items)
    {
        return PooledList<T>.Get(items);
    }

    [Pure]
    public static IPooledList<T> Get<T>(T[] items, int startIndex, int length)
    {
        return PooledList<T>.Get(items, startIndex, length);
    }

    [Pure]
    public static IPooledList<T> Get<T>(ReadOnlySpan<T> items)
    {
        return PooledList<T>.Get(items);
    }
}
