/*
 * Produces BGRA32 pixels whose color comes from one source and whose alpha comes from a separate
 * 8-bit alpha source covering the same coordinates. The color source fills the destination first.
 * Each row's alpha is then fetched into a pooled one-row buffer and written over that row's alpha
 * channel.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed class ReplaceAlphaChannelBgra32(IBitmapSource<ColorBgra32> source, IBitmapSource<ColorAlpha8> sourceAlpha)
    : BitmapSourceBase<ColorBgra32>(source.Size)
{
    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref source, disposing);
        DisposableUtil.Free(ref sourceAlpha, disposing);
        base.Dispose(disposing);
    }

    protected override unsafe void OnCopyPixels(RegionPtr<ColorBgra32> dst, Point2Int32 srcOffset)
    {
        // One row of alpha, dst.Width pixels wide, is reused for every row and goes back to the
        // pool when the method exits.
        using var alphaRowRegionTicket = RegionPtrPool.Shared.Use<ColorAlpha8>(dst.Width, 1);
        var alphaRowRegion = alphaRowRegionTicket.Region;
        var alphaRowExtent = alphaRowRegion.Row0;

        // Color must be written before the alpha pass, because that pass overwrites only the alpha
        // of pixels already in place.
        source.CopyPixels<ColorBgra32>(dst, srcOffset);

        for (int y = 0; y < dst.Height; ++y)
        {
            // Example: with srcOffset (10, 5) and y = 2, alpha row 7 is read starting at column
            // 10, matching the color pixels copied into destination row 2.
            int finalY = y + srcOffset.Y;

            sourceAlpha.CopyPixels<ColorAlpha8>(alphaRowRegion, new Point2Int32(srcOffset.X, finalY));
            PixelKernels.ReplaceAlphaChannelExtent(dst.Rows[y], alphaRowExtent);
        }
    }
}
