/*
 * Picks one of two pooled list implementations for each element type and hands out lists from it.
 * On first use of a given PooledList<T>, the static field runs TryCreateNativeForwarder. If T
 * holds no references, a forwarder is built by reflection that sends every Get overload to
 * PooledNativeList. Otherwise the field stays null and each Get falls back to PooledArrayList.
 * Reflection is needed because PooledNativeList requires an unmanaged constraint that T lacks
 * here, so the closed type can only be made at runtime.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

#nullable enable

namespace PaintDotNet.Collections;

internal static class PooledList<T>
{
    /// <summary>
    /// Lets the unconstrained outer class reach constrained code through virtual calls; as built
    /// here, U is always the same type as T.
    /// </summary>
    private abstract class PooledListForwarder<U>
    {
        public abstract IPooledList<U> Get();
        public abstract IPooledList<U> Get(int minCapacity);
        public abstract IPooledList<U> Get(IEnumerable<U> items);
        public abstract IPooledList<U> Get(IReadOnlyList<U> items);
        public abstract IPooledList<U> Get(IReadOnlyList<U> items, int startIndex, int length);
        public abstract IPooledList<U> Get(U[] items);
        public abstract IPooledList<U> Get(U[] items, int startIndex, int length);
        public abstract IPooledList<U> Get(ReadOnlySpan<U> items);
    }

    /// <summary>
    /// The unmanaged constraint on U is what makes PooledNativeList&lt;U&gt; legal. Each override
    /// is a one-line pass-through with the same arguments.
    /// </summary>
    private sealed class PooledNativeListForwarder<U> : PooledListForwarder<U>
        where U : unmanaged
    {
        public override IPooledList<U> Get()
        {
            return PooledNativeList<U>.Get();
        }

        public override IPooledList<U> Get(int minCapacity)
        {
            return PooledNativeList<U>.Get(minCapacity);
        }

        public override IPooledList<U> Get(IEnumerable<U> items)
        {
            return PooledNativeList<U>.Get(items);
        }

        public override IPooledList<U> Get(IReadOnlyList<U> items)
        {
            return PooledNativeList<U>.Get(items);
        }

        public override IPooledList<U> Get(IReadOnlyList<U> items, int startIndex, int length)
        {
            return PooledNativeList<U>.Get(items, startIndex, length);
        }

        public override IPooledList<U> Get(U[] items)
        {
            return PooledNativeList<U>.Get(items);
        }

        public override IPooledList<U> Get(U[] items, int startIndex, int length)
        {
            return PooledNativeList<U>.Get(items, startIndex, length);
        }

        public override IPooledList<U> Get(ReadOnlySpan<U> items)
        {
            return PooledNativeList<U>.Get(items);
        }
    }

    /// <summary>
    /// Returns null for reference types and for structs containing references, e.g. string or a
    /// struct with an object field; int or a struct of floats gets a forwarder.
    /// </summary>
    private static PooledListForwarder<T>? TryCreateNativeForwarder()
    {
        if (RuntimeHelpers.IsReferenceOrContainsReferences<T>())
        {
            return null;
        }
        else
        {
            // The nested type is generic over both the outer T and its own U, so typeof(T) is
            // passed twice. The cast holds because that closed type derives from
            // PooledListForwarder<T>.
            return (PooledListForwarder<T>)Activator.CreateInstance(typeof(PooledList<>.PooledNativeListForwarder<>).MakeGenericType(typeof(T), typeof(T)))!;
        }
    }

    /// <summary>
    /// Evaluated once per closed PooledList&lt;T&gt;, so the reflection cost is paid only once per
    /// element type.
    /// </summary>
    private static readonly PooledListForwarder<T>? nativeForwarder = TryCreateNativeForwarder();

    /// <summary>
    /// When nativeForwarder is null, the ?. yields null and ?? picks the array-backed list. Every
    /// overload below follows the same pattern.
    /// </summary>
    public static IPooledList<T> Get()
        => nativeForwarder?.Get() ?? PooledArrayList<T>.Get();

    public static IPooledList<T> Get(int minCapacity)
        => nativeForwarder?.Get(minCapacity) ?? PooledArrayList<T>.Get(minCapacity);

    public static IPooledList<T> Get(IEnumerable<T> items)
        => nativeForwarder?.Get(items) ?? PooledArrayList<T>.Get(items);

    public static IPooledList<T> Get(IReadOnlyList<T> items)
        => nativeForwarder?.Get(items) ?? PooledArrayList<T>.Get(items);

    public static IPooledList<T> Get(IReadOnlyList<T> items, int startIndex, int length)
        => nativeForwarder?.Get(items, startIndex, length) ?? PooledArrayList<T>.Get(items, startIndex, length);

    public static IPooledList<T> Get(T[] items)
        => nativeForwarder?.Get(items) ?? PooledArrayList<T>.Get(items);

    public static IPooledList<T> Get(T[] items, int startIndex, int length)
        => nativeForwarder?.Get(items, startIndex, length) ?? PooledArrayList<T>.Get(items, startIndex, length);

    public static IPooledList<T> Get(ReadOnlySpan<T> items)
        => nativeForwarder?.Get(items) ?? PooledArrayList<T>.Get(items);
}
