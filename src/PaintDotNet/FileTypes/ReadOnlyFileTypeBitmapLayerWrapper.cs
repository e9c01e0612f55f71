/*
 * A read-only bitmap layer wrapper. It holds its own reference to the wrapped layer, forwards
 * GetBitmapInternal to that layer, and releases the reference when disposed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.FileTypes;

internal sealed class ReadOnlyFileTypeBitmapLayerWrapper<TPixel>
    : ReadOnlyFileTypeLayerWrapper<TPixel>, IReadOnlyFileTypeBitmapLayer<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    private IReadOnlyFileTypeBitmapLayer<TPixel> bitmapLayer;

    public ReadOnlyFileTypeBitmapLayerWrapper(IReadOnlyFileTypeBitmapLayer<TPixel> bitmapLayer)
        : base(bitmapLayer)
    {
        // Takes a new reference rather than keeping the caller's, so the caller still owns and
        // releases its own reference.
        this.bitmapLayer = bitmapLayer.CreateRefT();
    }

    protected override void Dispose(bool disposing)
    {
        // The wrapper's own layer reference is released before the base class disposes.
        DisposableUtil.Free(ref this.bitmapLayer, disposing);
        base.Dispose(disposing);
    }

    /// <summary>
    /// Both the typed and the non-generic interface calls return the wrapped layer's bitmap
    /// unchanged.
    /// </summary>
    IBitmap<TPixel> IReadOnlyFileTypeBitmapLayer<TPixel>.GetBitmapInternal() => bitmapLayer.GetBitmapInternal();
    IBitmap IReadOnlyFileTypeBitmapLayer.GetBitmapInternal() => bitmapLayer.GetBitmapInternal();
}
