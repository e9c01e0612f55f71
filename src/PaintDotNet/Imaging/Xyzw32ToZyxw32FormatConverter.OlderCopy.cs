/*
 * Produces four-channel 32-bit pixels in a reordered channel layout. The source writes straight
 * into the destination memory, and a kernel then rewrites each 32-bit pixel in place. The wrapper
 * frees its source when it is disposed.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed class Xyzw32ToZyxw32FormatConverter<TPixelXyzw32, TPixelZyxw32>(
    IBitmapSource<TPixelXyzw32> source)
    : BitmapSourceBase<TPixelZyxw32>
    where TPixelXyzw32 : unmanaged, INaturalPixelInfo
    where TPixelZyxw32 : unmanaged, INaturalPixelInfo
{
    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref source, disposing);
        base.Dispose(disposing);
    }

    protected override unsafe void OnCopyPixels(
        RegionPtr<TPixelZyxw32> dst,
        Point2Int32 srcOffset)
    {
        source.CopyPixelsImpl(dst.Cast<TPixelXyzw32>(), srcOffset);
        // Input and output are the same region, viewed as one uint per pixel, so no buffer is
        // needed.
        PixelKernels.ConvertXyzw32ToZyxw32(dst.Cast<uint>(), dst.Cast<uint>());
    }
}
