/*
 * Single-press extraction: a press passes its location to the surface's BinaryActionExtract, and
 * the release returns to Pointer unless continuous action is on. No shape or preview is created,
 * so beginWithNewObject has nothing to reset.
 */
using System.Windows.Forms;
using PaintDotNet.Annotation.Other;
using PaintDotNet.Annotation;
using PaintDotNet.Annotation.Enum;

namespace PaintDotNet.Annotation.Other
{
    /// <summary>
    /// Derives from Tool rather than ToolObject and uses none of the object helpers.
    /// </summary>
    public class ToolBinaryExtract : Tool
    {
        public static new void OnMouseDown(ISurfaceBox surfacebox, MouseEventArgs e)
        {
            if (surfacebox != null)
            {
                // Passes e.Location as the control reports it, without the GetEventPointInArea
                // step the other tools use.
                surfacebox.BinaryActionExtract(e.Location);
            }
        }

        public static new void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }

        public static new void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
            // Runs on every release, whether or not the press reached BinaryActionExtract.
            if (drawArea.ContinuousBinaryAction() == false)
            {
                drawArea.ActiveTool = DrawToolType.Pointer;
            }
        }

        public static new void OnMouseClick(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }

        public static new void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, MouseEventArgs e)
        {
        }

        public static new void OnDelKeyDown(ISurfaceBox surfacebox, MouseEventArgs e)
        {
        }

        public static new void OnDel2KeyDown(ISurfaceBox surfacebox, MouseEventArgs e)
        {
        }

        public static void beginWithNewObject()
        {
        }
    }
}
