/*
 * Eraser renderer: content is cleared in every tile, while the mask comes from the inherited
 * brush-stroke rasterization. A frozen fill brush in black over transparent, built from the change
 * set's fill type and hatch style, yields a canvas-sized source that is released on dispose.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Tools.Eraser;

using BrushToolContentSourceBase = BrushBase.BrushToolContentSourceBase<
    EraserTool,
    EraserToolChanges,
    EraserToolUI>;

internal sealed partial class EraserToolContentSource
    : BrushToolContentSourceBase
{
    private readonly byte opacity;

    public EraserToolContentSource(SizeInt32 size, EraserToolChanges changes)
        : base(size, changes)
    {
        opacity = changes.Color.A;

        brush = new LegacyFillBrush(
            Changes.BrushFillType,
            Changes.HatchStyle,
            (ColorBgra32)SrgbColors.Black,
            (ColorBgra32)SrgbColors.Transparent)
            .EnsureFrozen();

        brushSource = brush.CreateSource(Size);
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.brushSource, disposing);
        base.Dispose(disposing);
    }

    protected override void OnCopyContentPixels(RegionPtr<ColorBgra32> dstContent, Point2Int32 renderOffset)
    {
        // No color is produced here, so the stroke mask alone decides where the cleared pixels
        // apply.
        dstContent.Clear();
    }
}
