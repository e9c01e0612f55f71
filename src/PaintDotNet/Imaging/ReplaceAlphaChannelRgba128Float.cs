/*
 * Produces 128-bit float RGBA pixels whose colors come from the main source and whose alpha comes
 * from a one-channel gray float source read at the same position. The colors are copied first,
 * then each row's alpha is replaced from a pooled one-row gray buffer.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed class ReplaceAlphaChannelRgba128Float(IBitmapSource<ColorRgba128Float> source, IBitmapSource<ColorGray32Float> sourceAlpha)
    : BitmapSourceBase<ColorRgba128Float>(source.Size)
{
    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref source, disposing);
        DisposableUtil.Free(ref sourceAlpha, disposing);
        base.Dispose(disposing);
    }

    protected override unsafe void OnCopyPixels(RegionPtr<ColorRgba128Float> dst, Point2Int32 srcOffset)
    {
        using var alphaChannelRowTicket = RegionPtrPool.Shared.Use<ColorGray32Float>(dst.Size.Width, 1);
        var alphaChannelRow = alphaChannelRowTicket.Region;

        // The order matters: the later alpha pass overwrites only alpha, so swapping the steps
        // would leave the source's alpha in place.
        source.CopyPixels(dst, srcOffset);

        for (int y = 0; y < dst.Height; ++y)
        {
            int finalY = y + srcOffset.Y;

            // The gray row is refilled for each destination row, at source row srcOffset.Y + y,
            // starting at column srcOffset.X.
            sourceAlpha.CopyPixels(alphaChannelRow, new Point2Int32(srcOffset.X, finalY));

            // The gray buffer is passed as raw floats, one per pixel, for dst.Width pixels.
            PixelKernels.ReplaceAlphaChannel(dst.Rows[y].Ptr, (float*)alphaChannelRow.Ptr, dst.Width);
        }
    }
}
