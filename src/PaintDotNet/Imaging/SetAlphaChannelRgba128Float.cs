/*
 * Copies 128-bit float RGBA pixels from a source, then overwrites every pixel's alpha with one
 * constant value, row by row, and leaves the colors as they are.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed partial class SetAlphaChannelRgba128Float(IBitmapSource<ColorRgba128Float> source, float alpha)
    : BitmapSourceBase<ColorRgba128Float>(source.Size)
{
    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref source, disposing);
        base.Dispose(disposing);
    }

    protected override unsafe void OnCopyPixels(RegionPtr<ColorRgba128Float> dst, Point2Int32 srcOffset)
    {
        // Copied into a local once, so every row in the loop uses the same value.
        float alpha = this.alpha;
        source.CopyPixels(dst, srcOffset);

        var dstRowsEnum = dst.Rows.GetEnumerator();
        while (dstRowsEnum.MoveNext())
        {
            var row = dstRowsEnum.Current;
            // row.Width is the number of pixels in this row that get the constant alpha.
            PixelKernels.SetAlphaChannel(row.Ptr, row.Width, alpha);
        }
    }
}
