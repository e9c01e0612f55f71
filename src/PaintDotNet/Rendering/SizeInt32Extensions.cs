/*
 * Splits a width-by-height area into non-overlapping rectangles that cover it: square tiles in
 * row-major order, full-width horizontal strips, or full-height vertical strips. Each edge is two
 * to the power tileEdgeLog2, clipped at the far edges, and the rectangles are produced lazily as
 * they are enumerated.
 */
using PaintDotNet;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Rendering
{
    internal static class SizeInt32Extensions
    {
        public static IEnumerable<RectInt32> GetTiles(this SizeInt32 size, TilingStrategy tilingStrategy, int tileEdgeLog2)
        {
            // Only Tiles and HorizontalSlices are handled; any other value throws at the call
            // itself, because this method does not use yield.
            switch (tilingStrategy)
            {
                case TilingStrategy.Tiles:
                    return size.GetTiles(tileEdgeLog2);

                case TilingStrategy.HorizontalSlices:
                    return size.GetHorizontalSlices(tileEdgeLog2);

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(tilingStrategy, nameof(tilingStrategy));
            }
        }

        public static IEnumerable<RectInt32> GetHorizontalSlices(this SizeInt32 size, int tileEdgeLog2)
        {
            int tileEdge = 1 << tileEdgeLog2;

            for (int y = 0; y < size.Height; y += tileEdge)
            {
                // The last strip is clipped: height 100 with edge 64 gives strips at y 0 (height
                // 64) and y 64 (height 36).
                int bottom = Math.Min(size.Height, y + tileEdge);
                yield return new RectInt32(0, y, size.Width, bottom - y);
            }
        }

        public static IEnumerable<RectInt32> GetVerticalSlices(this SizeInt32 size, int tileEdgeLog2)
        {
            int tileEdge = 1 << tileEdgeLog2;

            for (int x = 0; x < size.Width; x += tileEdge)
            {
                int right = Math.Min(size.Width, x + tileEdge);
                yield return new RectInt32(x, 0, right - x, size.Height);
            }
        }

        public static IEnumerable<RectInt32> GetTiles(this SizeInt32 size, int tileEdgeLog2)
        {
            int tileEdge = 1 << tileEdgeLog2;

            for (int y = 0; y < size.Height; y += tileEdge)
            {
                int bottom = Math.Min(size.Height, y + tileEdge);

                for (int x = 0; x < size.Width; x += tileEdge)
                {
                    int right = Math.Min(size.Width, x + tileEdge);
                    // The tiles in each row share one bottom, so tiles in the final row or column
                    // can be shorter or narrower than the edge; a zero width or height yields no
                    // tiles.
                    yield return new RectInt32(x, y, right - x, bottom - y);
                }
            }
        }
    }
}
