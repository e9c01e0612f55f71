/*
 * Turns a source of single-channel alpha pixels into premultiplied BGRA output: each copy request
 * reads the needed alpha values into a pooled scratch buffer, then converts them into the
 * destination.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed class Alpha8ToPbgra32FormatConverter
    : BitmapSourceBase<ColorPbgra32>
{
    private IBitmapSource source;

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref source, disposing);
        base.Dispose(disposing);
    }

    protected override void OnCopyPixels(RegionPtr<ColorPbgra32> dst, Point2Int32 srcOffset)
    {
        // The scratch buffer and the destination slice share copySize, so each alpha value maps to
        // one output pixel.
        var copySize = BitmapUtil.GetCopyPixelsSize(dst.Size, srcOffset, source.Size);
        using var srcBufferPooled = RegionPtrPool.Shared.Use<ColorAlpha8>(copySize, AllocationOptions.ZeroFillNotRequired);
        var src = srcBufferPooled.Region;

        source.CopyPixelsImpl(src, srcOffset);
        PixelKernels.ConvertAlpha8ToPbgra32White(src, dst.Slice(copySize));
    }
}
