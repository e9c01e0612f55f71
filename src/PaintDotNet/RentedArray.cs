/*
 * Builds a RentedArray copy of a sequence. Create tests the runtime type of items in a fixed order
 * and dispatches to a matching CreateImpl overload. Most overloads view the source as a
 * ReadOnlySpan and funnel into the span overload, which rents an array and copies into it. Any
 * other sequence is passed on as a plain IEnumerable.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Collections.Immutable;
using CommunityToolkit.HighPerformance;
using static PaintDotNet.Collections.ReadOnlySpanExtensions;

namespace PaintDotNet;

internal static partial class RentedArray
{
    public static RentedArray<T> Create<T>(IEnumerable<T> items, bool zeroFill = true)
    {
        // Spannables are tested first, so a RentedArray source is copied through its span rather
        // than enumerated.
        if (items is IReadOnlySpannable<T> spannable)
        {
            return CreateImpl(spannable, zeroFill);
        }

        if (items is T[] array)
        {
            return CreateImpl(array, zeroFill);
        }

        if (items is ArraySegment<T> arraySegment)
        {
            return CreateImpl(arraySegment, zeroFill);
        }

        if (items is ImmutableArray<T> immutableArray)
        {
            return CreateImpl(immutableArray, zeroFill);
        }

        // List must be tested before IReadOnlyList and ICollection, which it also implements, so
        // that its backing span is copied in one block.
        if (items is List<T> list)
        {
            return CreateImpl(list, zeroFill);
        }

        // A type implementing both IReadOnlyList and ICollection takes this indexed path.
        if (items is IReadOnlyList<T> readOnlyList)
        {
            return CreateImpl(readOnlyList, zeroFill);
        }

        if (items is ICollection<T> collection)
        {
            return CreateImpl(collection, zeroFill);
        }

        return CreateImpl(items, zeroFill);
    }

    public static RentedArray<T> Create<T>(ReadOnlySpan<T> span, bool zeroFill = true)
    {
        return CreateImpl(span, zeroFill);
    }

    public static RentedArray<T> Create<T>(ArraySegment<T> segment, bool zeroFill = true)
    {
        return CreateImpl(segment, zeroFill);
    }

    public static RentedArray<T> Create<T>(ImmutableArray<T> immutableArray, bool zeroFill = true)
    {
        return CreateImpl(immutableArray, zeroFill);
    }

    private static RentedArray<T> CreateImpl<T>(IReadOnlySpannable<T> spannable, bool zeroFill)
    {
        // The using disposes the handle only after the span overload has finished copying.
        using var spanHandle = spannable.AcquireSpan();
        return CreateImpl(spanHandle.Span, zeroFill);
    }

    private static RentedArray<T> CreateImpl<T>(T[] array, bool zeroFill)
    {
        return CreateImpl<T>(array.AsSpan(), zeroFill);
    }

    private static RentedArray<T> CreateImpl<T>(ArraySegment<T> segment, bool zeroFill)
    {
        return CreateImpl<T>(segment.AsSpan(), zeroFill);
    }

    private static RentedArray<T> CreateImpl<T>(ImmutableArray<T> immutableArray, bool zeroFill)
    {
        return CreateImpl<T>(immutableArray.AsSpan(), zeroFill);
    }

    private static RentedArray<T> CreateImpl<T>(List<T> list, bool zeroFill)
    {
        return CreateImpl<T>(list.AsSpan(), zeroFill);
    }

    private static RentedArray<T> CreateImpl<T>(ReadOnlySpan<T> span, bool zeroFill)
    {
        // The rented array may be longer than the span, but the result's Length is span.Length; an
        // empty span gives Length 0.
        var rv = new RentedArray<T>(span.Length, zeroFill);
        span.CopyTo(rv.Span);
        return rv;
    }

    private static RentedArray<T> CreateImpl<T>(ICollection<T> collection, bool zeroFill)
    {
        // CopyTo writes from index 0 into the whole rented Array, which can exceed the count, so
        // only the first Count slots are filled.
        int collectionCount = collection.Count;
        var rv = new RentedArray<T>(collectionCount, zeroFill);
        collection.CopyTo(rv.Array, 0);
        return rv;
    }

    private static RentedArray<T> CreateImpl<T>(IReadOnlyList<T> list, bool zeroFill)
    {
        int collectionCount = list.Count;
        var rv = new RentedArray<T>(collectionCount, zeroFill);
        Span<T> rvSpan = rv.Span;

        // The loop uses the count read before renting, copying element by element through the
        // indexer.
        for (int i = 0; i < collectionCount; ++i)
        {
            rvSpan[i] = list[i];
        }

        return rv;
    }
}
