using System;
using System.Buffers;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Runtime.InteropServices;

namespace PaintDotNet
{
    /// <summary>
    /// Creates <see cref="SpanAdapter{T}"/>s: a collection seen as a read-only span. Arrays, lists,
    /// immutable arrays and spannable collections are seen in place; any other collection is copied
    /// into a rented array, which the adapter gives back when disposed.
    /// </summary>
    internal static class SpanAdapter
    {
        /// <summary>Sees the collection in place when its storage allows it; false (and nothing is copied) otherwise.</summary>
        public static bool TryCreate<T>(IEnumerable<T> items, out SpanAdapter<T> adapter)
        {
            ArgumentNullException.ThrowIfNull(items);
            switch (items)
            {
                case T[] array:
                    adapter = new SpanAdapter<T>(array);
                    return true;
                case List<T> list:
                    adapter = new SpanAdapter<T>(CollectionsMarshal.AsSpan(list));
                    return true;
                case ImmutableArray<T> immutableArray:
                    adapter = new SpanAdapter<T>(immutableArray.AsSpan());
                    return true;
                case IReadOnlySpannable<T> spannable:
                    adapter = new SpanAdapter<T>(spannable.AcquireSpan());
                    return true;
                default:
                    adapter = default;
                    return false;
            }
        }

        /// <summary>As <see cref="TryCreate{T}(IEnumerable{T}, out SpanAdapter{T})"/>, for the items <paramref name="startIndex"/> to <paramref name="startIndex"/> + <paramref name="length"/>.</summary>
        public static bool TryCreate<T>(IReadOnlyList<T> items, int startIndex, int length, out SpanAdapter<T> adapter)
        {
            ArgumentNullException.ThrowIfNull(items);
            ValidateRange(items.Count, startIndex, length);
            if (!TryCreate(items, out SpanAdapter<T> whole))
            {
                adapter = default;
                return false;
            }

            adapter = whole.Slice(startIndex, length);
            return true;
        }

        /// <summary>Sees the collection as a span, copying it when it has no storage to see in place.</summary>
        public static SpanAdapter<T> Create<T>(IEnumerable<T> items)
        {
            if (TryCreate(items, out SpanAdapter<T> adapter))
            {
                return adapter;
            }

            if (items is IReadOnlyCollection<T> collection)
            {
                T[] rented = ArrayPool<T>.Shared.Rent(collection.Count);
                int count = 0;
                foreach (T item in items)
                {
                    rented[count++] = item;
                }

                return new SpanAdapter<T>(rented, count);
            }

            T[] copy = new List<T>(items).ToArray();
            return new SpanAdapter<T>(copy);
        }

        public static SpanAdapter<T> Create<T>(IReadOnlyList<T> items, int startIndex, int length)
        {
            ArgumentNullException.ThrowIfNull(items);
            ValidateRange(items.Count, startIndex, length);
            if (TryCreate(items, startIndex, length, out SpanAdapter<T> adapter))
            {
                return adapter;
            }

            T[] rented = ArrayPool<T>.Shared.Rent(length);
            for (int i = 0; i < length; ++i)
            {
                rented[i] = items[startIndex + i];
            }

            return new SpanAdapter<T>(rented, length);
        }

        public static SpanAdapter<T> GetSpanAdapter<T>(this IReadOnlyList<T> items) => Create<T>(items);

        public static SpanAdapter<T> GetSpanAdapter<T>(this IReadOnlyList<T> items, int startIndex, int length) => Create(items, startIndex, length);

        private static void ValidateRange(int count, int startIndex, int length)
        {
            ArgumentOutOfRangeException.ThrowIfNegative(startIndex);
            ArgumentOutOfRangeException.ThrowIfNegative(length);
            ArgumentOutOfRangeException.ThrowIfGreaterThan(length, count - startIndex);
        }
    }

    /// <summary>
    /// A collection seen as a read-only span, valid until <see cref="Dispose"/>: a copy made for it
    /// goes back to the array pool, and a span lent by a spannable collection is given back.
    /// </summary>
    internal ref struct SpanAdapter<T>
    {
        private ReadOnlySpan<T> span;
        private T[]? rentedArray;
        private ReadOnlySpanHandle<T> handle;

        internal SpanAdapter(ReadOnlySpan<T> span)
        {
            this.span = span;
        }

        internal SpanAdapter(ReadOnlySpanHandle<T> handle)
        {
            this.span = handle.Span;
            this.handle = handle;
        }

        internal SpanAdapter(T[] rentedArray, int length)
        {
            this.span = new ReadOnlySpan<T>(rentedArray, 0, length);
            this.rentedArray = rentedArray;
        }

        public readonly ReadOnlySpan<T> Span => this.span;

        internal SpanAdapter<T> Slice(int startIndex, int length)
        {
            SpanAdapter<T> result = this;
            result.span = this.span.Slice(startIndex, length);
            return result;
        }

        public void Dispose()
        {
            this.span = default;
            T[]? local = this.rentedArray;
            this.rentedArray = null;
            if (local is not null)
            {
                ArrayPool<T>.Shared.Return(local, clearArray: true);
            }

            this.handle.Dispose();
        }

        public static implicit operator ReadOnlySpan<T>(SpanAdapter<T> adapter) => adapter.span;
    }
}
