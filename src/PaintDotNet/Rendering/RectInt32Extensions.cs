/*
 * Extension helpers for RectInt32 values and collections: an emptiness test, summed area
 * (optionally clipped to a rectangle), the bounding union, and cutting one rectangle into strips
 * or tiles. The IEnumerable and IReadOnlyList overloads first try SpanAdapter.TryCreate and, when
 * it yields a span, hand off to the span overloads. Otherwise they walk the sequence themselves
 * with the same arithmetic. The slicing and tiling methods are lazy iterators, so each piece is
 * computed only when enumerated, and the last piece in each direction is cut short at the
 * rectangle's edge.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Collections.Generic;

namespace PaintDotNet.Rendering;

internal static class RectInt32Extensions
{
    /// <summary>
    /// Returns true when every rect is empty, which includes a list with no rects at all; it stops
    /// at the first non-empty rect.
    /// </summary>
    internal static bool IsEmpty(this IReadOnlyList<RectInt32> rects)
    {
        for (int i = 0, rectCount = rects.Count; i < rectCount; i++)
        {
            var rect = rects[i];
            if (!rect.IsEmpty)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Adds up each rect's Area in a long, so overlapping rects are counted once per rect: two
    /// identical 10x10 rects give 200, not 100.
    /// </summary>
    internal static long Area(this IEnumerable<RectInt32> rects)
    {
        if (SpanAdapter.TryCreate(rects, out var span))
        {
            return Area((ReadOnlySpan<RectInt32>)span);
        }

        long area = 0;

        foreach (var rect in rects)
        {
            area += rect.Area;
        }

        return area;
    }

    internal static long Area(this ReadOnlySpan<RectInt32> rects)
    {
        long area = 0;

        foreach (var rect in rects)
        {
            area += rect.Area;
        }

        return area;
    }

    /// <summary>
    /// Each rect is first intersected with clipRect and only that part's Area is added; overlap
    /// between rects is still counted once per rect.
    /// </summary>
    internal static long AreaWithin(this IEnumerable<RectInt32> rects, RectInt32 clipRect)
    {
        if (SpanAdapter.TryCreate(rects, out var span))
        {
            return AreaWithin((ReadOnlySpan<RectInt32>)span, clipRect);
        }

        long areaWithin = 0;

        foreach (var rect in rects)
        {
            var clippedRect = RectInt32.Intersect(rect, clipRect);
            areaWithin += clippedRect.Area;
        }

        return areaWithin;
    }

    internal static long AreaWithin(this ReadOnlySpan<RectInt32> rects, RectInt32 clipRect)
    {
        long areaWithin = 0;

        foreach (var rect in rects)
        {
            var clippedRect = RectInt32.Intersect(rect, clipRect);
            areaWithin += clippedRect.Area;
        }

        return areaWithin;
    }

    /// <summary>
    /// Unions every rect in the span into one bounding rect; a span of length zero returns
    /// RectInt32.Empty.
    /// </summary>
    public static RectInt32 Bounds(this ReadOnlySpan<RectInt32> rects)
    {
        if (rects.Length == 0)
        {
            return RectInt32.Empty;
        }

        // Seeding with the first rect keeps Empty's edges out of the union.
        RectInt32 bounds = rects[0];

        foreach (var rect in rects.Slice(1))
        {
            bounds = RectInt32.Union(bounds, rect);
        }

        return bounds;
    }

    public static RectInt32 Bounds(this Span<RectInt32> rects)
    {
        return Bounds((ReadOnlySpan<RectInt32>)rects);
    }

    public static RectInt32 Bounds(this IReadOnlyList<RectInt32> rects)
    {
        return Bounds(rects, 0, rects.Count);
    }

    public static RectInt32 Bounds(this RectInt32[] rects)
    {
        return rects.AsSpan().Bounds();
    }

    public static RectInt32 Bounds(this RectInt32[] rects, int startIndex, int length)
    {
        return rects.AsSpan(startIndex, length).Bounds();
    }

    /// <summary>
    /// The first Check completes the null test before the range test reads rects.Count, so a null
    /// list is reported as such rather than failing on the Count access.
    /// </summary>
    public static RectInt32 Bounds(this IReadOnlyList<RectInt32> rects, int startIndex, int length)
    {
        Validate.Begin()
            .IsNotNull(rects, nameof(rects))
            .Check()
            .IsRangeValid(rects.Count, startIndex, length, nameof(rects))
            .Check();

        if (length == 0)
        {
            return RectInt32.Empty;
        }

        if (SpanAdapter.TryCreate(rects, startIndex, length, out var span))
        {
            return Bounds((ReadOnlySpan<RectInt32>)span);
        }

        // Fallback when no span is available: the first element of the window seeds the union,
        // e.g. startIndex 2 and length 3 unions the rects at indices 2, 3 and 4.
        RectInt32 bounds = rects[startIndex];

        for (int i = startIndex + 1; i < startIndex + length; ++i)
        {
            bounds = RectInt32.Union(bounds, rects[i]);
        }

        return bounds;
    }

    public static RectInt32 Bounds(this IEnumerable<RectInt32> rects)
    {
        if (SpanAdapter.TryCreate(rects, out var span))
        {
            return Bounds((ReadOnlySpan<RectInt32>)span);
        }

        // Lists take the indexed overload, which adds argument validation and its own span
        // attempt.
        if (rects is IReadOnlyList<RectInt32> rectList)
        {
            return rectList.Bounds();
        }

        using IEnumerator<RectInt32> e = rects.GetEnumerator();

        // An empty sequence returns Empty; otherwise the first element seeds the union, as in the
        // span overload.
        if (!e.MoveNext())
        {
            return RectInt32.Empty;
        }

        RectInt32 bounds = e.Current;
        while (e.MoveNext())
        {
            RectInt32 r = e.Current;
            bounds = RectInt32.Union(bounds, r);
        }

        return bounds;
    }

    /// <summary>
    /// Cuts each rect into full-width strips of 2^sliceHeightLog2 rows (128 by default), in input
    /// order; a rect 300 rows tall gives strips of 128, 128 and 44 rows.
    /// </summary>
    public static IEnumerable<RectInt32> GetHorizontalSlices(this IEnumerable<RectInt32> rects, int sliceHeightLog2 = 7)
    {
        int sliceHeight = 1 << sliceHeightLog2;

        foreach (var rect in rects)
        {
            for (int top = rect.Top; top < rect.Bottom; top += sliceHeight)
            {
                var sliceBottom = Math.Min(rect.Bottom, top + sliceHeight);
                yield return new RectInt32(rect.Left, top, rect.Width, sliceBottom - top);
            }
        }
    }

    /// <summary>
    /// Picks the cutting method from tilingStrategy, passing tileEdgeLog2 through, so the tile edge
    /// is 1 &lt;&lt; tileEdgeLog2 for both strategies. Any other enum value throws.
    /// </summary>
    public static IEnumerable<RectInt32> GetTiles(
        this RectInt32 rect,
        TilingStrategy tilingStrategy,
        int tileEdgeLog2)
    {
        return tilingStrategy switch
        {
            TilingStrategy.Tile16x16 => GetTiles(rect, tileEdgeLog2),
            TilingStrategy.HorizontalSlices => GetHorizontalSlices(rect, tileEdgeLog2),
            _ => throw ExceptionUtil.InvalidEnumArgumentException(tilingStrategy, nameof(tilingStrategy)),
        };
    }

    /// <summary>
    /// Full-width strips tileEdge rows tall, from top to bottom; with tileEdgeLog2 4, a rect 40
    /// rows tall gives strips of 16, 16 and 8.
    /// </summary>
    public static IEnumerable<RectInt32> GetHorizontalSlices(this RectInt32 rect, int tileEdgeLog2)
    {
        int tileEdge = 1 << tileEdgeLog2;

        int rectTop = rect.Top;
        int rectBottom = rect.Bottom;

        for (int top = rectTop; top < rectBottom; top += tileEdge)
        {
            int bottom = Math.Min(rectBottom, top + tileEdge);
            yield return new RectInt32(rect.Left, top, rect.Width, bottom - top);
        }
    }

    /// <summary>
    /// Full-height columns tileEdge wide, from left to right; the last column holds whatever width
    /// remains.
    /// </summary>
    public static IEnumerable<RectInt32> GetVerticalSlices(this RectInt32 rect, int tileEdgeLog2)
    {
        int tileEdge = 1 << tileEdgeLog2;

        int rectLeft = rect.Left;
        int rectRight = rect.Right;

        for (int left = rectLeft; left < rectRight; left += tileEdge)
        {
            int right = Math.Min(rectRight, left + tileEdge);
            yield return new RectInt32(left, rect.Top, right - left, rect.Height);
        }
    }

    /// <summary>
    /// Square tiles in row-major order, with the bottom row and right column trimmed to the rect.
    /// For example, 40x20 with edge 16 gives two rows (16 and 4 tall) of three tiles (16, 16 and 8
    /// wide), six in total.
    /// </summary>
    private static IEnumerable<RectInt32> GetTiles(this RectInt32 rect, int tileEdgeLog2)
    {
        int tileEdge = 1 << tileEdgeLog2;

        int rectLeft = rect.Left;
        int rectTop = rect.Top;
        int rectRight = rect.Right;
        int rectBottom = rect.Bottom;

        for (int top = rectTop; top < rectBottom; top += tileEdge)
        {
            int bottom = Math.Min(rectBottom, top + tileEdge);

            for (int left = rectLeft; left < rectRight; left += tileEdge)
            {
                int right = Math.Min(rectRight, left + tileEdge);
                yield return RectInt32.FromEdges(left, top, right, bottom);
            }
        }
    }

    /// <summary>
    /// Same row-major walk as the square version, but with separate power-of-two tile widths and
    /// heights.
    /// </summary>
    private static IEnumerable<RectInt32> GetTiles(
        this RectInt32 rect,
        int tileWidthLog2,
        int tileHeightLog2)
    {
        int tileWidth = 1 << tileWidthLog2;
        int tileHeight = 1 << tileHeightLog2;

        int rectLeft = rect.Left;
        int rectTop = rect.Top;
        int rectRight = rect.Right;
        int rectBottom = rect.Bottom;

        for (int top = rectTop; top < rectBottom; top += tileHeight)
        {
            int bottom = Math.Min(rectBottom, top + tileHeight);

            for (int left = rectLeft; left < rectRight; left += tileWidth)
            {
                int right = Math.Min(rectRight, left + tileWidth);
                yield return RectInt32.FromEdges(left, top, right, bottom);
            }
        }
    }
}
