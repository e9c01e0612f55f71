using System;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Rendering
{
    /// <summary>
    /// Splits a size into covering rectangles; edge tiles are trimmed, so tiles never extend past
    /// the size and an empty size yields none.
    /// </summary>
    internal static class SizeInt32ExtensionsCore
    {
        /// <summary>
        /// Gets tile rectangles that cover a given amount of space, with tiles specified as power-of-two log2.
        /// The tiles are generated in row-major order (left-to-right then top-to-bottom).
        /// </summary>
        /// <param name="size">Size to get tiles for</param>
        /// <param name="tilingStrategy">Strategy to use for tiling</param>
        /// <param name="tileEdgeLog2">Specifies tile edge length as action argument to \<see cref="BitOps.ShiftLeft(int, int)"/>\</param>
        public static IEnumerable<RectInt32> GetTiles(this SizeInt32 size, TilingStrategy tilingStrategy, int tileEdgeLog2)
        {
            // Only RegularGrid and HorizontalSlices are accepted here; vertical slices must be
            // requested directly.
            switch (tilingStrategy)
            {
                case TilingStrategy.RegularGrid:
                    return size.GetTiles(tileEdgeLog2);

                case TilingStrategy.HorizontalSlices:
                    return size.GetHorizontalSlices(tileEdgeLog2);

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(tilingStrategy, nameof(tilingStrategy));
            }
        }

        /// <summary>
        /// Gets horizontal slices (wide tiles) that cover a given amount of space, with tiles specified as power-of-two log2.
        /// The tiles are generated in row-major order (left-to-right then top-to-bottom).
        /// </summary>
        /// <param name="size">Size to get tiles for</param>
        /// <param name="tileEdgeLog2">Specifies tile edge length as action argument to \<see cref="BitOps.ShiftLeft(int, int)"/>\</param>
        public static IEnumerable<RectInt32> GetHorizontalSlices(this SizeInt32 size, int tileEdgeLog2)
        {
            // Tile edge is 2 ^ tileEdgeLog2; with tileEdgeLog2 = 6 and height 100 this yields rows
            // of height 64 and 36.
            int tileEdge = 1 << tileEdgeLog2;

            for (int y = 0; y < size.Height; y += tileEdge)
            {
                // Clip the last slice to the remaining height so slices cover the size exactly
                // without overlap.
                int bottom = Math.Min(size.Height, y + tileEdge);
                yield return new(0, y, size.Width, bottom - y);
            }
        }

        /// <summary>
        /// Gets vertical slices (tall tiles) that cover a given amount of space, with tiles specified as power-of-two log2.
        /// The tiles are generated in row-major order (left-to-right then top-to-bottom).
        /// </summary>
        /// <param name="size">Size to get tiles for</param>
        /// <param name="tileEdgeLog2">Specifies tile edge length as action argument to \<see cref="BitOps.ShiftLeft(int, int)"/>\</param>
        public static IEnumerable<RectInt32> GetVerticalSlices(this SizeInt32 size, int tileEdgeLog2)
        {
            int tileEdge = 1 << tileEdgeLog2;

            for (int x = 0; x < size.Width; x += tileEdge)
            {
                // Clip the last slice to the remaining width; width 100 with edge 64 gives widths
                // 64 and 36.
                int right = Math.Min(size.Width, x + tileEdge);
                yield return new(x, 0, right - x, size.Height);
            }
        }

        /// <summary>
        /// Gets tile rectangles that cover a given amount of space, with tiles specified as power-of-two log2.
        /// The tiles are generated in row-major order (left-to-right then top-to-bottom).
        /// </summary>
        /// <param name="size">Size to get tiles for</param>
        /// <param name="tileEdgeLog2">Specifies tile edge length as action argument to \<see cref="BitOps.ShiftLeft(int, int)"/>\</param>
        public static IEnumerable<RectInt32> GetTiles(this SizeInt32 size, int tileEdgeLog2)
        {
            int tileEdge = 1 << tileEdgeLog2;

            for (int y = 0; y < size.Height; y += tileEdge)
            {
                int bottom = Math.Min(size.Height, y + tileEdge);

                for (int x = 0; x < size.Width; x += tileEdge)
                {
                    // Right and bottom are clipped per tile, so with 100 x 100 and edge 64 the
                    // corner tile is 36 x 36.
                    int right = Math.Min(size.Width, x + tileEdge);

                    yield return new(x, y, right - x, bottom - y);
                }
            }
        }
    }
}
