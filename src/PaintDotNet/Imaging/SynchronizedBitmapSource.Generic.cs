using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

/// <summary>
/// A source that synchronizes access using a lock.
/// </summary>
internal sealed class SynchronizedBitmapSource<TPixel>(IBitmapSource<TPixel> source)
    : BitmapSourceBase<TPixel>(source.Size), IBitmapSourceMetadataOnlyTransform<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    protected override void Dispose(bool disposing)
    {
        // Ownership of the source passes to this wrapper, so disposing the wrapper frees it.
        DisposableUtil.Free(ref source, disposing);
        base.Dispose(disposing);
    }

    /// <summary>
    /// The source that this source provides pixels from.
    /// </summary>
    public IBitmapSource<TPixel> Source => source;

    protected override void OnCopyPixels(RegionPtr<TPixel> dst, Point2Int32 srcOffset)
    {
        // Locks the source instance itself. Any other code that locks the same instance is
        // serialized with this copy too.
        lock (source)
        {
            source.CopyPixels(dst, srcOffset);
        }
    }
}
