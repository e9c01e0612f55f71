/*
 * Gives non-generic Get overloads that let the compiler infer T from the argument. Each forwards
 * unchanged to the matching PooledArrayList<T>.Get for enumerables, read-only lists, arrays,
 * rented arrays, spans, or a start-and-length range of a list or array.
 */
#nullable enable
namespace PaintDotNet.Collections;

internal static class PooledArrayList
{
    public static PooledArrayList<T> Get<T>(IEnumerable<T> items) => PooledArrayList<T>.Get(items);

    public static PooledArrayList<T> Get<T>(IReadOnlyList<T> items) => PooledArrayList<T>.Get(items);

    public static PooledArrayList<T> Get<T>(IReadOnlyList<T> items, int startIndex, int length) =>
        PooledArrayList<T>.Get(items, startIndex, length);

    public static PooledArrayList<T> Get<T>(RentedArray<T> items) => PooledArrayList<T>.Get(items);

    public static PooledArrayList<T> Get<T>(T[] items) => PooledArrayList<T>.Get(items);

    public static PooledArrayList<T> Get<T>(T[] items, int startIndex, int length) =>
        PooledArrayList<T>.Get(items, startIndex, length);

    public static PooledArrayList<T> Get<T>(ReadOnlySpan<T> items) => PooledArrayList<T>.Get(items);
}
