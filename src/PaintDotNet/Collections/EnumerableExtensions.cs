/*
 * Collects small helpers for sequences. A reusable empty enumerator ends at once. A linear index
 * search uses a caller-given equality comparer. Conversions to immutable collections reuse an
 * existing instance or builder when the input already is one, and build a new collection
 * otherwise.
 */
using PaintDotNet.Collections.Iterators;
using System.Buffers;
using System.Collections;
using System.Collections.Immutable;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Collections;

internal readonly struct EmptyEnumerator<T>
    : IEnumerator<T>
{
    /// <summary>
    /// Boxed once into an IEnumerator&lt;T&gt;, so callers can share one instance instead of
    /// creating a new one each time.
    /// </summary>
    public static IEnumerator<T> CachedInstance { get; } = new EmptyEnumerator<T>();

    public T Current
    {
        get => throw new InvalidOperationException();
    }

    public void Dispose()
    {
    }

    object? IEnumerator.Current => Current;

    public bool MoveNext() => false;

    public void Reset()
    {
    }
}

internal static partial class EnumerableExtensions
{
    /// <summary>
    /// Walks the sequence in order and returns the zero-based position of the first item equal
    /// under comparer, or -1 if there is none. For example, searching for "b" in ["a","b","b"]
    /// returns 1.
    /// </summary>
    internal static int IndexOf<T>(this IEnumerable<T> items, T item, IEqualityComparer<T> comparer)
    {
        int i = 0;
        foreach (T itemI in items)
        {
            if (comparer.Equals(itemI, item))
            {
                return i;
            }

            ++i;
        }

        return -1;
    }

    public static RentedArray<T> ToRentedArray<T>(this IEnumerable<T> items, bool zeroFill = true)
    {
        return RentedArray.Create(items, zeroFill);
    }

    internal static ImmutableDictionary<TKey, TValue> ToImmutableDictionaryEx<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> items)
    {
        // Tries in order: the same instance, a builder's snapshot, the type's own conversion, and
        // finally building a new dictionary from the pairs.
        return
            items as ImmutableDictionary<TKey, TValue> ??
            (items as ImmutableDictionary<TKey, TValue>.Builder)?.ToImmutable() ??
            (items as IToImmutableDictionary<TKey, TValue>)?.ToImmutableDictionary() ??
            items.ToImmutableDictionary();
    }

    internal static ImmutableHashSet<T> ToImmutableHashSetEx<T>(this IEnumerable<T> items)
    {
        // Same fallback chain as the dictionary version, except that the type's own conversion is
        // checked before the builder case.
        return
            items as ImmutableHashSet<T> ??
            (items as IToImmutableHashSet<T>)?.ToImmutableHashSet() ??
            (items as ImmutableHashSet<T>.Builder)?.ToImmutable() ??
            items.ToImmutableHashSet();
    }
}
