/*
 * Non-generic entry point whose generic Get methods let callers build a PooledNativeList<T> with T
 * inferred from the argument. Each overload forwards unchanged to the matching
 * PooledNativeList<T>.Get.
 */
using System;
using System.Collections.Generic;
using PaintDotNet.ComponentModel;

#nullable enable

namespace PaintDotNet.Collections;

internal static class PooledNativeList
{
    public static PooledNativeList<T> Get<T>(IEnumerable<T> items)
        where T : unmanaged
        => PooledNativeList<T>.Get(items);

    public static PooledNativeList<T> Get<T>(IReadOnlyList<T> items)
        where T : unmanaged
        => PooledNativeList<T>.Get(items);

    public static PooledNativeList<T> Get<T>(IReadOnlyList<T> items, int startIndex, int length)
        where T : unmanaged
        => PooledNativeList<T>.Get(items, startIndex, length);

    /// <summary>
    /// The RentedArray is passed with in, so the struct goes by readonly reference instead of being
    /// copied into the call.
    /// </summary>
    public static PooledNativeList<T> Get<T>(RentedArray<T> items)
        where T : unmanaged
        => PooledNativeList<T>.Get(in items);

    public static PooledNativeList<T> Get<T>(T[] items)
        where T : unmanaged
        => PooledNativeList<T>.Get(items);

    public static PooledNativeList<T> Get<T>(T[] items, int startIndex, int length)
        where T : unmanaged
        => PooledNativeList<T>.Get(items, startIndex, length);

    public static PooledNativeList<T> Get<T>(ReadOnlySpan<T> items)
        where T : unmanaged
        => PooledNativeList<T>.Get(items);
}
