using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Threading.Tasks;

namespace PaintDotNet.FileTypes;

/// <summary>
/// Copies a bitmap source into a bitmap on several threads at once, as the file types' saver does
/// when it flattens a document into its one layer.
/// </summary>
internal static class BitmapSourceParallelCopyExtensions
{
    /// <summary>
    /// Splits the destination into tiles (or row slices, as the tiling strategy says) and copies
    /// each one through its own write lock on dst, with at most maxDegreeOfParallelism copies at
    /// a time (-1 for no limit). Tiles never overlap, so the workers write disjoint pixels; the
    /// source must allow concurrent CopyPixels calls.
    /// </summary>
    public static unsafe void CopyPixelsParallel(
        this IBitmapSource source,
        IBitmap dst,
        TilingStrategy tilingStrategy,
        int maxDegreeOfParallelism,
        int tileEdgeLog2 = 7)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(dst);

        RectInt32 bounds = new RectInt32(Point2Int32.Zero, dst.Size);
        ParallelOptions options = new ParallelOptions() { MaxDegreeOfParallelism = maxDegreeOfParallelism };

        Parallel.ForEach(bounds.GetTiles(tilingStrategy, tileEdgeLog2), options, tileRect =>
        {
            using IBitmapLock tileLock = dst.Lock(tileRect, BitmapLockOptions.Write);
            source.CopyPixels(tileLock.Buffer, tileLock.BufferStride, checked((uint)tileLock.BufferSize), tileRect);
        });
    }
}
