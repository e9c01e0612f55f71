/*
 * Extension helpers for bitmap sources. They wrap a source as a renderer, copy its pixels into a
 * destination region in parallel tiles, and obtain a locked bitmap for a rectangle, either from an
 * existing tile or from a fresh copy.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using PaintDotNet.Threading;

namespace PaintDotNet.Imaging;

internal static partial class BitmapSourceExtensions
{
    public static IRenderer<TPixel> AsRenderer<TPixel>(this IBitmapSource<TPixel> source)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return new BitmapSourceToRendererAdapter<TPixel>(source);
    }

    /// <summary>
    /// The source pixel type and the renderer pixel type are passed to the adapter separately.
    /// </summary>
    public static IRenderer<TPixelDst> AsRenderer<TPixelSrc, TPixelDst>(this IBitmapSource<TPixelSrc> source)
        where TPixelSrc : unmanaged, INaturalPixelInfo
        where TPixelDst : unmanaged, INaturalPixelInfo
    {
        return new BitmapSourceToRendererAdapter<TPixelSrc, TPixelDst>(source);
    }

    public static void CopyPixelsParallelViaWork<TPixel>(
        this IBitmapSource<TPixel> source,
        RegionPtr<TPixel> dst,
        Point2Int32 srcOffset,
        TilingStrategy tilingStrategy,
        int tileEdgeLog2,
        WorkItemQueuePriority priority)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // Tiles are laid out in the destination's own coordinates starting at (0,0); the matching
        // source position is recovered by adding srcOffset.
        var destRect = new RectInt32(
            0,
            0,
            dst.Size);

        Work.ParallelForEach(
            waitType: WaitType.Default,
            source: destRect.GetTiles(tilingStrategy, tileEdgeLog2),
            action: tileRect =>
            {
                // Each tile copies into its own slice of dst from the matching source spot. For
                // example, with srcOffset (100,50), the tile at (64,0) reads from source position
                // (164,50).
                source.CopyPixels(
                    dst.Slice(tileRect),
                    srcOffset + tileRect.Offset);
            },
            priority: priority);
    }

    public static void CopyPixelsParallelViaWork<TPixel>(
        this IBitmapSource<TPixel> source,
        RegionPtr<TPixel> dst,
        TilingStrategy tilingStrategy,
        int tileEdgeLog2,
        WorkItemQueuePriority priority)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        // With no offset given, destination (0,0) maps to source (0,0).
        source.CopyPixelsParallelViaWork(
            dst,
            Point2Int32.Zero,
            tilingStrategy,
            tileEdgeLog2,
            priority);
    }

    internal static RefHandle<ILockedBitmap<TPixel>> UseTileOrToBitmap<TPixel>(
        this IBitmapSource<TPixel> source,
        RectInt32 bounds)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        var tileHandle = source.TryUseTile(bounds);

        // When the source cannot lend a tile for these bounds, the pixels are copied into a new
        // bitmap and wrapped in a handle, so the caller gets a handle either way.
        if (!tileHandle.HasRef)
        {
            var bitmap = source.Copy(bounds);
            tileHandle = RefHandle.Create<ILockedBitmap<TPixel>>(bitmap, allowNullRef: true);
        }

        return tileHandle;
    }
}
