/*
 * Paintbrush renderer: it builds a frozen fill brush from the change set's fill type, hatch style,
 * and foreground and background colors, and creates a canvas-sized source from it that is disposed
 * with this object. The stroke mask comes from the inherited brush-base rendering.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Tools.PaintBrush;

using BrushToolContentSourceBase = BrushBase.BrushToolContentSourceBase<
    PaintBrushTool,
    PaintBrushToolChanges,
    PaintBrushToolUI>;

internal sealed partial class PaintBrushToolContentSource
    : BrushToolContentSourceBase
{
    public PaintBrushToolContentSource(SizeInt32 size, PaintBrushToolChanges changes)
        : base(size, changes)
    {
        brush = new LegacyFillBrush(
            Changes.BrushFillType,
            Changes.HatchStyle,
            Changes.ForegroundColor,
            Changes.BackgroundColor)
            .EnsureFrozen();

        brushSource = brush.CreateSource(Size);
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.brushSource, disposing);
        base.Dispose(disposing);
    }
}
