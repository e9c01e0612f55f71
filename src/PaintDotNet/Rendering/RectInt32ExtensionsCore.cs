/*
 * Extension helpers for collections of integer rectangles and for cutting one rectangle into
 * pieces. The Bounds overloads route arrays and spans into the ReadOnlySpan version, lists into an
 * index-range version and other sequences into a single pass; each folds the rectangles together
 * with RectInt32.Union and returns RectInt32.Empty when there is nothing to combine. The tiling
 * methods are lazy iterators that step across a rectangle by a power-of-two edge and clip the last
 * row or column to the rectangle's far edge.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Collections;
using System.Collections.Generic;

namespace PaintDotNet.Rendering
{
    internal static class RectInt32ExtensionsCore
    {
        /// <summary>
        /// Returns true only when every rectangle is empty, so a list with no rectangles also
        /// counts as empty.
        /// </summary>
        internal static bool IsEmpty(this IReadOnlyList<RectInt32> rects)
        {
            int count = rects.Count;

            for (int i = 0; i < count; ++i)
            {
                var rect = rects[i];

                if (!rect.IsEmpty)
                {
                    return false;
                }
            }

            return true;
        }

        internal static long Area(this IEnumerable<RectInt32> rects)
        {
            // The total is kept in a long, so summing many rectangles does not wrap at the int
            // range.
            long sum = 0;
            
            foreach (var rect in rects)
            {
                sum += rect.Area;
            }

            return sum;
        }

        public static RectInt32 Bounds(this ReadOnlySpan<RectInt32> rects)
        {
            if (rects.Length == 0)
            {
                return RectInt32.Empty;
            }

            var bounds = rects[0];

            // Slice(1) skips the seed element, so each rectangle is unioned exactly once.
            foreach (var rect in rects.Slice(1))
            {
                bounds = RectInt32.Union(bounds, rect);
            }

            return bounds;
        }

        public static RectInt32 Bounds(this Span<RectInt32> rects)
        {
            // The cast selects the ReadOnlySpan overload; without it the call would bind back to
            // this method.
            return Bounds((ReadOnlySpan<RectInt32>)rects);
        }

        public static RectInt32 Bounds(this IReadOnlyList<RectInt32> rects)
        {
            return Bounds(rects, 0, rects.Count);
        }

        public static RectInt32 Bounds(this RectInt32[] rects)
        {
            return Bounds(rects.AsSpan());
        }

        public static RectInt32 Bounds(this RectInt32[] rects, int startIndex, int length)
        {
            return Bounds(rects.AsSpan(startIndex, length));
        }

        public static RectInt32 Bounds(this IReadOnlyList<RectInt32> rects, int startIndex, int length)
        {
            // Null is checked and enforced before the range test, which needs rects.Count.
            Validate.Begin()
                .IsNotNull(rects, "rects")
                .Check()
                .IsRangeValid(rects.Count, startIndex, length, "rects")
                .Check();

            if (length == 0)
            {
                return RectInt32.Empty;
            }

            RectInt32 bounds = rects[startIndex];

            for (int i = startIndex + 1; i < startIndex + length; ++i)
            {
                bounds = RectInt32.Union(bounds, rects[i]);
            }

            return bounds;
        }

        public static RectInt32 Bounds(this IEnumerable<RectInt32> rects)
        {
            // Zero is only a placeholder: the first flag seeds bounds from the first element and
            // also marks an empty sequence, which returns Empty instead.
            RectInt32 bounds = RectInt32.Zero;

            bool first = true;

            foreach (var rect in rects)
            {
                if (first)
                {
                    bounds = rect;
                    first = false;
                }
                else
                {
                    bounds = RectInt32.Union(bounds, rect);
                }
            }

            if (first)
            {
                return RectInt32.Empty;
            }
            else
            {
                return bounds;
            }
        }

        /// <summary>
        /// Dispatches to square tiles or full-width horizontal slices; any other strategy value
        /// throws.
        /// </summary>
        public static IEnumerable<RectInt32> GetTiles(this RectInt32 rect, TilingStrategy tilingStrategy, int tileEdgeLog2)
        {
            switch (tilingStrategy)
            {
                case TilingStrategy.Tiles:
                    return rect.GetTiles(tileEdgeLog2);

                case TilingStrategy.HorizontalSlices:
                    return rect.GetHorizontalSlices(tileEdgeLog2);

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(tilingStrategy, "tilingStrategy");
            }
        }

        /// <summary>
        /// Example: top 10, bottom 310 and tileEdgeLog2 7 give an edge of 128 and slices with tops
        /// 10, 138 and 266, the last clipped to height 44. Each slice spans the full width, and a
        /// rectangle with no height yields nothing.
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
        /// Column counterpart of GetHorizontalSlices: full-height strips, the last one clipped to
        /// the right edge.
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
        /// Yields square tiles row by row, top to bottom and then left to right, starting at the
        /// rectangle's top-left corner; a 300 by 200 rectangle with edge 128 gives a 3 by 2 grid
        /// whose last column is 44 wide and whose last row is 72 tall.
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

                    var tileRect = RectInt32.FromEdges(left, top, right, bottom);

                    yield return tileRect;
                }
            }
        }

        /// <summary>
        /// Same traversal with separate power-of-two tile width and height.
        /// </summary>
        private static IEnumerable<RectInt32> GetTiles(this RectInt32 rect, int tileWidthLog2, int tileHeightLog2)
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

                    var tileRect = RectInt32.FromEdges(left, top, right, bottom);

                    yield return tileRect;
                }
            }
        }
    }
}
