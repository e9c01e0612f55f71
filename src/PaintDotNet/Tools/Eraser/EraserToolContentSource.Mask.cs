using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Tools.Eraser;

/// <summary>
/// The eraser's coverage is the stroke's, scaled by the opacity (the colour's alpha), so a
/// half-transparent colour erases half way.
/// </summary>
internal sealed partial class EraserToolContentSource
{
    private readonly LegacyFillBrush brush;
    private IBitmapSource<ColorBgra32>? brushSource;

    protected override void OnCopyMaskPixels(RegionPtr<ColorAlpha8> dstMask, Point2Int32 renderOffset)
    {
        base.OnCopyMaskPixels(dstMask, renderOffset);
        PixelKernels.MultiplyAlpha8ByConst(dstMask, this.opacity);
    }
}
