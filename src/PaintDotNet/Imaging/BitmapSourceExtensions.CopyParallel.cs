using PaintDotNet.Rendering;

using System;
using System.Buffers;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Extension helpers over bitmap sources: color-transform wrappers that forward to the shared
    /// imaging factory, tiled parallel pixel copies, and save helpers.
    /// </summary>
    internal static partial class BitmapSourceExtensions
    {
        /// <summary>
        /// Creates a color-transforming bitmap using <paramref name="source"/> as the source bitmap and the color
        /// profile associated with the <paramref name="sourceColorSpace"/> and the color profile represented by
        /// <paramref name="dstColorContext"/> as the source and destination color profiles respectively.
        /// </summary>
        /// <param name="source">A bitmap used as the source image.</param>
        /// <param name="sourceColorSpace">The <see cref="Dxgi.DxgiColorSpace"/> representing the color profile of the source bitmap.</param>
        /// <param name="dstColorContext">An <see cref="IColorContext"/> representing the color profile to convert the bitmap to.</param>
        /// <param name="dstFormat">A <see cref="PixelFormat"/> representing the format to convert the bitmap to.</param>
        public static IBitmapSource CreateColorTransformer(
            this IBitmapSource source,
            Dxgi.DxgiColorSpace sourceColorSpace,
            IColorContext dstColorContext,
            in PixelFormat dstFormat)
        {
            return ImagingFactory.Instance.CreateColorTransformedBitmap(source, sourceColorSpace, dstColorContext, in dstFormat);
        }

        /// <summary>
        /// Creates a color-transforming bitmap using <paramref name="source"/> as the source bitmap and the color
        /// profile associated with the <paramref name="sourceColorSpace"/> and the color profile represented by
        /// <paramref name="dstColorContext"/> as the source and destination color profiles respectively.
        /// </summary>
        /// <param name="source">A bitmap used as the source image.</param>
        /// <param name="sourceColorSpace">The <see cref="Dxgi.DxgiColorSpace"/> representing the color profile of the source bitmap.</param>
        /// <param name="dstColorContext">An <see cref="IColorContext"/> representing the color profile to convert the bitmap to.</param>
        public static IBitmapSource<TPixelDst> CreateColorTransformer<TPixelDst>(
            this IBitmapSource source,
            Dxgi.DxgiColorSpace sourceColorSpace,
            IColorContext dstColorContext)
            where TPixelDst : unmanaged, INaturalPixelInfo
        {
            return ImagingFactory.Instance.CreateColorTransformedBitmap<TPixelDst>(source, sourceColorSpace, dstColorContext);
        }

        /// <summary>
        /// Creates a color-transforming bitmap using <paramref name="source"/> as the source bitmap and the color
        /// profile associated with the <paramref name="sourceColorSpace"/> and the color profile represented by
        /// <paramref name="dstColorContext"/> as the source and destination color profiles respectively.
        /// </summary>
        /// <param name="source">A bitmap used as the source image.</param>
        /// <param name="sourceColorSpace">The <see cref="Dxgi.DxgiColorSpace"/> representing the color profile of the source bitmap.</param>
        /// <param name="dstColorContext">An <see cref="IColorContext"/> representing the color profile to convert the bitmap to.</param>
        public static IBitmapSource<TPixel> CreateColorTransformer<TPixel>(
            this IBitmapSource<TPixel> source,
            Dxgi.DxgiColorSpace sourceColorSpace,
            IColorContext dstColorContext)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return ImagingFactory.Instance.CreateColorTransformedBitmap<TPixel>(source, sourceColorSpace, dstColorContext);
        }

        /// <summary>
        /// Creates a color-transforming bitmap using <paramref name="source"/> as the source bitmap and the color
        /// profile associated with the <paramref name="simpleColorProfile"/> and the color profile represented by
        /// <paramref name="dstColorContext"/> as the source and destination color profiles respectively.
        /// </summary>
        /// <param name="source">A bitmap used as the source image.</param>
        /// <param name="simpleColorProfile">The <see cref="Direct2D1.SimpleColorProfile"/> representing the color profile of the source bitmap.</param>
        /// <param name="dstColorContext">An <see cref="IColorContext"/> representing the color profile to convert the bitmap to.</param>
        /// <param name="dstFormat">A <see cref="PixelFormat"/> representing the format to convert the bitmap to.</param>
        public static IBitmapSource CreateColorTransformer(
            this IBitmapSource source,
            Direct2D1.SimpleColorProfile simpleColorProfile,
            IColorContext dstColorContext,
            in PixelFormat dstFormat)
        {
            return ImagingFactory.Instance.CreateColorTransformedBitmap(source, simpleColorProfile, dstColorContext, in dstFormat);
        }

        /// <summary>
        /// Creates a color-transforming bitmap using <paramref name="source"/> as the source bitmap and the color
        /// profile associated with the <paramref name="simpleColorProfile"/> and the color profile represented by
        /// <paramref name="dstColorContext"/> as the source and destination color profiles respectively.
        /// </summary>
        /// <param name="source">A bitmap used as the source image.</param>
        /// <param name="simpleColorProfile">The <see cref="Direct2D1.SimpleColorProfile"/> representing the color profile of the source bitmap.</param>
        /// <param name="dstColorContext">An <see cref="IColorContext"/> representing the color profile to convert the bitmap to.</param>
        public static IBitmapSource<TPixelDst> CreateColorTransformer<TPixelDst>(
            this IBitmapSource source,
            Direct2D1.SimpleColorProfile simpleColorProfile,
            IColorContext dstColorContext)
            where TPixelDst : unmanaged, INaturalPixelInfo
        {
            return ImagingFactory.Instance.CreateColorTransformedBitmap<TPixelDst>(source, simpleColorProfile, dstColorContext);
        }

        /// <summary>
        /// Creates a color-transforming bitmap using <paramref name="source"/> as the source bitmap and the color
        /// profile associated with the <paramref name="simpleColorProfile"/> and the color profile represented by
        /// <paramref name="dstColorContext"/> as the source and destination color profiles respectively.
        /// </summary>
        /// <param name="source">A bitmap used as the source image.</param>
        /// <param name="simpleColorProfile">The <see cref="Direct2D1.SimpleColorProfile"/> representing the color profile of the source bitmap.</param>
        /// <param name="dstColorContext">An <see cref="IColorContext"/> representing the color profile to convert the bitmap to.</param>
        public static IBitmapSource<TPixel> CreateColorTransformer<TPixel>(
            this IBitmapSource<TPixel> source,
            Direct2D1.SimpleColorProfile simpleColorProfile,
            IColorContext dstColorContext)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return ImagingFactory.Instance.CreateColorTransformedBitmap<TPixel>(source, simpleColorProfile, dstColorContext);
        }

        /// <summary>
        /// Splits the destination into tiles and copies each tile on its own worker. Tiles never
        /// overlap, so the writes into dst need no locking, but source.CopyPixels must tolerate
        /// concurrent calls.
        /// </summary>
        internal static void CopyPixelsParallel<TPixel>(
            this IBitmapSource<TPixel> source,
            RegionPtr<TPixel> dst,
            Point2Int32 srcOffset,
            TilingStrategy tilingStrategy = TilingStrategy.Default,
            int tileEdgeLog2 = 7)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // Tiles are in destination coordinates starting at the origin. Each tile's matching
            // source position is the tile position shifted by srcOffset.
            RectInt32 dstRect = new RectInt32(Point2Int32.Zero, dst.Size);

            Parallel.ForEach(dstRect.GetTiles(tilingStrategy, tileEdgeLog2), (tileRect) =>
            {
                // Each tile gets its own slice of dst, so a worker only ever writes inside its
                // tile.
                RegionPtr<TPixel> tileDst = dst.Slice(tileRect).Cast<TPixel>();
                source.CopyPixels(tileDst, new Point2Int32(srcOffset.X + tileRect.X, srcOffset.Y + tileRect.Y));
            });
        }

        /// <summary>
        /// Copies from the source origin into the whole of dst.
        /// </summary>
        internal static void CopyPixelsParallel<TPixel>(
            this IBitmapSource<TPixel> source,
            RegionPtr<TPixel> dst,
            TilingStrategy tilingStrategy = TilingStrategy.Default,
            int tileEdgeLog2 = 7)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            CopyPixelsParallel(source, dst, Point2Int32.Zero, tilingStrategy, tileEdgeLog2);
        }

        /// <summary>
        /// Same tiling as the RegionPtr overload, but each tile is written through the IBitmap
        /// destination, passing tileRect as the destination area.
        /// </summary>
        internal static void CopyPixelsParallel(
            this IBitmapSource source,
            IBitmap dst,
            Point2Int32 srcOffset,
            TilingStrategy tilingStrategy = TilingStrategy.Default,
            int tileEdgeLog2 = 7)
        {
            RectInt32 dstBounds = new RectInt32(Point2Int32.Zero, dst.Size);

            Parallel.ForEach(dstBounds.GetTiles(tilingStrategy, tileEdgeLog2), (tileRect) =>
            {
                source.CopyPixels(dst, new Point2Int32(srcOffset.X + tileRect.X, srcOffset.Y + tileRect.Y), tileRect);
            });
        }

        internal static void CopyPixelsParallel(
            this IBitmapSource source,
            IBitmap dst,
            TilingStrategy tilingStrategy = TilingStrategy.Default,
            int tileEdgeLog2 = 7)
        {
            CopyPixelsParallel(source, dst, Point2Int32.Zero, tilingStrategy, tileEdgeLog2);
        }

        /// <summary>
        /// Returns the inclusive first and last byte that a tile covers in a buffer with the given
        /// stride. For example, with stride 400, 32 bpp and a tile at X=10, Y=2 of size 5x3, the
        /// start is 2*400 + 40 = 840 and the end is 4*400 + 60 - 1 = 1659. The arithmetic is done
        /// in long, so large strides or rows cannot overflow int.
        /// </summary>
        private static (long, long) GetTileByteOffsets(int stride, int bitsPerPixel, RectInt32 tileRect)
        {
            // This is a bit offset, not a byte offset. The name refers to the byte division that
            // comes next.
            long roundDownTileStart = tileRect.X * (long)bitsPerPixel;

            // Ensure that the tile can be specified using a byte offset directly.
            // That is, it starts on a byte boundary, and not "in the middle" of a byte.
            if (((uint)roundDownTileStart & 0x7) != 0)
            {
                throw new ArgumentException("The tile does not start on a byte boundary", nameof(tileRect));
            }

            // Since the start of the tile is on a byte boundary, we can safely push off 3 bits to do integer division by 8.
            long byteStart = (long)tileRect.Y * stride + (roundDownTileStart >> 3);

            // The way we compute the end is a little different. Since the last byte may only be partially filled, we need to round
            // up the last (exclusive) "bit" offset of the last row to the end of the byte. Then we can divide that by 8 to get the last byte.
            // Finally, we subtract by one to turn it into an an inclusive end rather than an exclusive end.
            long byteEnd = (long)(tileRect.Bottom - 1) * stride + (((long)tileRect.Right * bitsPerPixel + 0x7) >> 3) - 1;

            return (byteStart, byteEnd);
        }

        /// <summary>
        /// Copies the given source rectangles into the same positions of a locked destination
        /// buffer. Each rectangle is treated as both the source area and the destination area, so
        /// they must lie within dst and should not overlap, or parallel workers would write the
        /// same bytes.
        /// </summary>
        internal static unsafe void CopyPixelsParallel(
            this IBitmapSource source,
            IBitmapLock dst,
            IEnumerable<RectInt32> sourceRects)
        {
            // The buffer span is captured once and shared by all workers. The lock must stay held
            // until Parallel.ForEach returns.
            byte* dstBuffer = (byte*)dst.Buffer;
            byte* dstBufferEnd = dstBuffer + dst.BufferSize;

            int bitsPerPixel = dst.PixelFormat.GetBitsPerPixel();

            Parallel.ForEach(sourceRects, sourceRect =>
            {
                ValueTuple<long, long> tileByteOffsets = GetTileByteOffsets(dst.BufferStride, bitsPerPixel, sourceRect);

                nint tileByteStart = (nint)tileByteOffsets.Item1;
                nint tileByteEnd = (nint)tileByteOffsets.Item2; // inclusive
                // The length runs from the tile's first byte to its last. It includes the bytes of
                // rows between them that lie outside the tile, which is the span the strided copy
                // needs.
                nint tileByteLength = tileByteEnd - tileByteStart + 1;
                byte* pTileBufferStart = dstBuffer + tileByteStart;

                // Rejects any tile whose byte span falls outside the locked buffer before the raw
                // pointer is handed to CopyPixels. The exception is thrown on a worker and
                // surfaces as an AggregateException.
                if (pTileBufferStart < dstBuffer || pTileBufferStart + tileByteLength > dstBufferEnd)
                {
                    string message = $"Tile is not within destination buffer! dst.BufferStride: {dst.BufferStride}, sourceRect: {sourceRect}, tileByteOffsets: ({tileByteOffsets.Item1}..{tileByteOffsets.Item2})";
                    Debug.WriteLine(message);
                    throw new ArgumentException(message);
                }

                source.CopyPixels(pTileBufferStart, dst.BufferStride, (uint)tileByteLength, sourceRect);
            });
        }

        /// <summary>
        /// Copies the source, offset by srcOffset, into the whole locked buffer one tile at a time.
        /// Each tile's source rectangle has the tile's size and is shifted by srcOffset.
        /// </summary>
        internal static unsafe void CopyPixelsParallel(
            this IBitmapSource source,
            IBitmapLock dst,
            Point2Int32 srcOffset,
            TilingStrategy tilingStrategy = TilingStrategy.Default,
            int tileEdgeLog2 = 7)
        {
            RectInt32 dstBounds = new RectInt32(0, 0, dst.Size);
            byte* dstBuffer = (byte*)dst.Buffer;
            byte* dstBufferEnd = dstBuffer + dst.BufferSize;

            int bitsPerPixel = dst.PixelFormat.GetBitsPerPixel();
            IEnumerable<RectInt32> tiles = dstBounds.GetTiles(tilingStrategy, tileEdgeLog2);

            Parallel.ForEach(tiles, tileRect =>
            {
                ValueTuple<long, long> tileByteOffsets = GetTileByteOffsets(dst.BufferStride, bitsPerPixel, tileRect);

                nint tileByteStart = (nint)tileByteOffsets.Item1;
                nint tileByteEnd = (nint)tileByteOffsets.Item2; // inclusive
                nint tileByteLength = tileByteEnd - tileByteStart + 1;
                byte* pTileBufferStart = dstBuffer + tileByteStart;

                if (pTileBufferStart < dstBuffer || pTileBufferStart + tileByteLength > dstBufferEnd)
                {
                    string message = $"Tile is not within destination buffer! dst.BufferStride: {dst.BufferStride}, tileRect: {tileRect}, tileByteOffsets: ({tileByteOffsets.Item1}..{tileByteOffsets.Item2})";
                    Debug.WriteLine(message);
                    throw new ArgumentException(message);
                }

                RectInt32 srcRect = new RectInt32(new Point2Int32(srcOffset.X + tileRect.X, srcOffset.Y + tileRect.Y), tileRect.Size);
                source.CopyPixels(pTileBufferStart, dst.BufferStride, (uint)tileByteLength, srcRect);
            });
        }

        internal static void CopyPixelsParallel(
            this IBitmapSource source,
            IBitmapLock dst,
            TilingStrategy tilingStrategy = TilingStrategy.Default,
            int tileEdgeLog2 = 7)
        {
            CopyPixelsParallel(source, dst, Point2Int32.Zero, tilingStrategy, tileEdgeLog2);
        }

        /// <summary>
        /// The color context is passed straight to the factory. Null is allowed here.
        /// </summary>
        internal static void Save(
            this IBitmapSource source,
            Stream stream,
            ContainerFormat containerFormat,
            IColorContext? colorContext = null)
        {
            ImagingFactory.Instance.SaveBitmap(stream, containerFormat, source, colorContext);
        }

        internal static void Save(
            this IBitmapSource source,
            string filePath,
            ContainerFormat containerFormat,
            IColorContext? colorContext = null)
        {
            ImagingFactory.Instance.SaveBitmap(filePath, containerFormat, source, colorContext);
        }
    }
}
