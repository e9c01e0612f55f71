/*
 * Supplies the paint brush tool's UI by reusing the shared brush UI with the paint-brush cursor.
 */
using PaintDotNet.Tools.BrushBase;

namespace PaintDotNet.Tools.PaintBrush;

internal sealed class PaintBrushToolUI
    : BrushToolUIBase<PaintBrushToolUI, PaintBrushTool, PaintBrushToolChanges>
{
    public PaintBrushToolUI()
        : base("Cursors.PaintBrushToolCursor")
    {
    }
}
