using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Tools.PaintBrush;

/// <summary>
/// The paint brush lays down its fill (the solid colour or the hatch) wherever the stroke covers.
/// </summary>
internal sealed partial class PaintBrushToolContentSource
{
    private readonly LegacyFillBrush brush;
    private IBitmapSource<ColorBgra32>? brushSource;

    protected override void OnCopyContentPixels(RegionPtr<ColorBgra32> dstContent, Point2Int32 renderOffset)
    {
        this.brushSource!.CopyPixels(dstContent, renderOffset);
    }
}
