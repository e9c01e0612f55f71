/*
 * Exposes a rectangle of a typed bitmap source as a MagicScaler IPixelSource. Requested areas are
 * copied straight into the caller's byte buffer, with coordinates relative to the rectangle given
 * at construction.
 */
using PaintDotNet.Rendering;
using System.Drawing;
using PhotoSauce.MagicScaler;

namespace PaintDotNet.Imaging;

internal sealed class BitmapSourceAsPixelSource<TPixel>
    : Disposable
    , IPixelSource
    where TPixel : unmanaged, INaturalPixelInfo
{
    private IBitmapSource<TPixel> source;
    private readonly RectInt32 sourceRect;

    public BitmapSourceAsPixelSource(IBitmapSource<TPixel> source)
        : this(source, new RectInt32(Point2Int32.Zero, source.Size))
    {
    }

    public BitmapSourceAsPixelSource(IBitmapSource<TPixel> source, RectInt32 sourceRect)
    {
        // The rectangle must lie within the source bounds, otherwise ArgumentOutOfRangeException
        // is thrown.
        if (!source.Bounds().Contains(sourceRect))
        {
            ExceptionUtil.ThrowArgumentOutOfRangeException(nameof(sourceRect));
        }

        this.source = source.CreateRefT();
        this.sourceRect = sourceRect;

        GC.SuppressFinalize(this);
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.source, disposing);
        base.Dispose(disposing);
    }

    public void CopyPixels(Rectangle sourceArea, int cbStride, Span<byte> buffer)
    {
        RectInt32 intSourceArea = (RectInt32)sourceArea;
        // Shifts to source coordinates. With sourceRect at (10,20), a 5x5 request at (0,0) reads
        // from (10,20).
        RectInt32 absoluteSourceArea = RectInt32.Offset(intSourceArea, this.sourceRect.Location);

        CopyPixelsImpl(absoluteSourceArea, cbStride, buffer);
    }

    private unsafe void CopyPixelsImpl(RectInt32 sourceArea, int cbStride, Span<byte> buffer)
    {
        fixed (byte* pBuffer = &buffer.GetPinnableReference())
        {
            // The pinned buffer is viewed as TPixel rows cbStride bytes apart, so the source
            // writes directly into it.
            var dstRegion = new RegionPtr<TPixel>((TPixel*)pBuffer, sourceArea.Size, cbStride);
            source.CopyPixels(dstRegion, sourceArea.Location);
        }
    }
}
