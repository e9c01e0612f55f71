/*
 * Eraser user interface that takes all of its behavior from the brush tool UI base and only
 * supplies a cursor resource name.
 */
using PaintDotNet.Brushes;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using PaintDotNet.Settings.App;
using PaintDotNet.Tools.BrushBase;
using PaintDotNet.UI.Media;

namespace PaintDotNet.Tools.Eraser
{
    internal sealed class EraserToolUI
        : BrushToolUIBase<EraserToolUI, EraserTool, EraserToolChanges>
    {
        public EraserToolUI()
            : base("Cursors.EraserToolCursor")
        {
        }
    }
}
