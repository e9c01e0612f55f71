/*
 * Erases by clearing the content and shaping the erase with the base brush mask, whose values are
 * scaled by the alpha of the changes' color.
 */
using PaintDotNet.Tools.BrushBase;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Tools.Eraser;

internal sealed class EraserToolContentRenderer : BrushToolContentRendererBase<EraserTool, EraserToolChanges, EraserToolUI>
{
    private readonly byte opacity;

    public EraserToolContentRenderer(int width, int height, EraserToolChanges changes)
        : base(width, height, changes)
    {
        // The opacity comes only from the color's alpha channel; the color channels play no part
        // in erasing.
        this.opacity = changes.Color.A;
    }

    protected override void OnRenderContent(RegionPtr<ColorBgra> dstContent, Point2Int32 renderOffset)
    {
        dstContent.Clear();
    }

    protected override unsafe void OnRenderMask(RegionPtr<ColorAlpha8> dstMask, Point2Int32 renderOffset)
    {
        base.OnRenderMask(dstMask, renderOffset);
        // A mask value of 255 with an opacity of 128 comes out near 128, so the erase is about
        // half strength.
        PixelKernels.MultiplyAlpha8ByConst(dstMask, this.opacity);
    }
}
