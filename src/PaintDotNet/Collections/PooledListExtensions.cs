/*
 * Extension methods that turn sequences into pooled lists. The AsOrTo methods return the source
 * object itself when it already is the requested pooled type, and copy it otherwise. The caller
 * may therefore get back either its own object or a new list. The To methods forward to the
 * matching Get overload of PooledList (which picks native or array storage), PooledArrayList
 * (always array) or PooledNativeList (unmanaged T only). AsStruct wraps an existing list in its
 * struct counterpart.
 */
using System;
using System.Collections.Generic;

#nullable enable

namespace PaintDotNet.Collections;

internal static class PooledListExtensions
{
    public static PooledArrayListStruct<T> AsStruct<T>(this PooledArrayList<T> list)
    {
        return new PooledArrayListStruct<T>(list);
    }

    public static PooledNativeListStruct<T> AsStruct<T>(this PooledNativeList<T> list)
        where T : unmanaged
    {
        return new PooledNativeListStruct<T>(list);
    }

    /// <summary>
    /// No copy is made when source already implements IPooledList&lt;T&gt;. Since source is typed
    /// as IEnumerable&lt;T&gt;, the fallback binds to the IEnumerable overload of ToPooledList.
    /// </summary>
    public static IPooledList<T> AsOrToPooledList<T>(this IEnumerable<T> source)
    {
        return
            source as IPooledList<T> ??
            source.ToPooledList();
    }

    public static PooledArrayList<T> AsOrToPooledArrayList<T>(this IEnumerable<T> source)
    {
        return
            source as PooledArrayList<T> ??
            source.ToPooledArrayList();
    }

    public static PooledNativeList<T> AsOrToPooledNativeList<T>(this IEnumerable<T> source)
        where T : unmanaged
    {
        return
            source as PooledNativeList<T> ??
            source.ToPooledNativeList();
    }

    /// <summary>
    /// The source is returned as-is only when the outer list is already an
    /// IPooledList&lt;IPooledList&lt;T&gt;&gt;. Otherwise a new outer list is built in which each
    /// inner entry is reused if already pooled, or copied. Example: three plain arrays give a new
    /// outer list of Count 3 holding three fresh pooled copies.
    /// </summary>
    public static IPooledList<IPooledList<T>> AsOrToPooledLists<T>(this IReadOnlyList<IReadOnlyList<T>> source)
    {
        if (source is IPooledList<IPooledList<T>> pooledLists)
        {
            return pooledLists;
        }

        int count = source.Count;
        // The element type is an interface, so it is a reference type and PooledList takes the
        // array-backed path here.
        var result = PooledList<IPooledList<T>>.Get();
        // The loop assigns by index rather than adding, so the list is first given its final
        // Count.
        result.Count = count;

        for (int i = 0; i < count; ++i)
        {
            result[i] = source[i].AsOrToPooledList();
        }

        return result;
    }

    /// <summary>
    /// The same pattern, but the outer list is always a PooledArrayList and each inner list is a
    /// PooledNativeList, reused when the inner entry already is one.
    /// </summary>
    public static PooledArrayList<PooledNativeList<T>> AsOrToPooledNativeLists<T>(this IReadOnlyList<IReadOnlyList<T>> source)
        where T : unmanaged
    {
        if (source is PooledArrayList<PooledNativeList<T>> pooledLists)
        {
            return pooledLists;
        }

        int count = source.Count;
        var result = PooledArrayList<PooledNativeList<T>>.Get();
        result.Count = count;

        for (int i = 0; i < count; ++i)
        {
            result[i] = source[i].AsOrToPooledNativeList();
        }

        return result;
    }

    /// <summary>
    /// Each ToPooledList overload passes its arguments unchanged to the matching
    /// PooledList&lt;T&gt;.Get, so the native-or-array choice is made there.
    /// </summary>
    public static IPooledList<T> ToPooledList<T>(this IEnumerable<T> source)
    {
        return PooledList<T>.Get(source);
    }

    public static IPooledList<T> ToPooledList<T>(this IReadOnlyList<T> source)
    {
        return PooledList<T>.Get(source);
    }

    public static IPooledList<T> ToPooledList<T>(this IReadOnlyList<T> source, int startIndex, int length)
    {
        return PooledList<T>.Get(source, startIndex, length);
    }

    public static IPooledList<T> ToPooledList<T>(this T[] source)
    {
        return PooledList<T>.Get(source);
    }

    public static IPooledList<T> ToPooledList<T>(this T[] source, int startIndex, int length)
    {
        return PooledList<T>.Get(source, startIndex, length);
    }

    public static IPooledList<T> ToPooledList<T>(this ReadOnlySpan<T> source)
    {
        return PooledList<T>.Get(source);
    }

    /// <summary>
    /// Always array-backed, whatever T is.
    /// </summary>
    public static PooledArrayList<T> ToPooledArrayList<T>(this IEnumerable<T> source)
    {
        return PooledArrayList<T>.Get(source);
    }

    public static PooledArrayList<T> ToPooledArrayList<T>(this IReadOnlyList<T> source)
    {
        return PooledArrayList<T>.Get(source);
    }

    public static PooledArrayList<T> ToPooledArrayList<T>(this IReadOnlyList<T> source, int startIndex, int length)
    {
        return PooledArrayList<T>.Get(source, startIndex, length);
    }

    public static PooledArrayList<T> ToPooledArrayList<T>(this T[] source)
    {
        return PooledArrayList<T>.Get(source);
    }

    public static PooledArrayList<T> ToPooledArrayList<T>(this T[] source, int startIndex, int length)
    {
        return PooledArrayList<T>.Get(source, startIndex, length);
    }

    public static PooledArrayList<T> ToPooledArrayList<T>(this ReadOnlySpan<T> source)
    {
        return PooledArrayList<T>.Get(source);
    }

    /// <summary>
    /// Always native storage; callable only for unmanaged T.
    /// </summary>
    public static PooledNativeList<T> ToPooledNativeList<T>(this IEnumerable<T> source)
        where T : unmanaged
    {
        return PooledNativeList<T>.Get(source);
    }

    public static PooledNativeList<T> ToPooledNativeList<T>(this IReadOnlyList<T> source)
        where T : unmanaged
    {
        return PooledNativeList<T>.Get(source);
    }

    public static PooledNativeList<T> ToPooledNativeList<T>(this IReadOnlyList<T> source, int startIndex, int length)
        where T : unmanaged
    {
        return PooledNativeList<T>.Get(source, startIndex, length);
    }

    public static PooledNativeList<T> ToPooledNativeList<T>(this T[] source)
        where T : unmanaged
    {
        return PooledNativeList<T>.Get(source);
    }

    public static PooledNativeList<T> ToPooledNativeList<T>(this T[] source, int startIndex, int length)
        where T : unmanaged
    {
        return PooledNativeList<T>.Get(source, startIndex, length);
    }

    public static PooledNativeList<T> ToPooledNativeList<T>(this ReadOnlySpan<T> source)
        where T : unmanaged
    {
        return PooledNativeList<T>.Get(source);
    }
}
