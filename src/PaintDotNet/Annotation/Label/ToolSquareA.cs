/*
 * Keeps a loaded cursor per instance and, on left-button release, returns the surface to the
 * Pointer tool unless ContinuousDrawingLabel reports continuous drawing. It creates no object: the
 * left-button press branch is empty and the other handlers do nothing.
 */
using PaintDotNet;
using PaintDotNet.Annotation.Label;
using System.Windows.Forms;
using PaintDotNet.Annotation.Enum;

namespace PaintDotNet.Annotation.Label
{
    public class ToolSquareA : ToolObject
    {
        public ToolSquareA()
        {
            this.Cursor = new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationEllipse.cur"));
        }

        public new static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
            }
        }

        public new static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // With continuous drawing on, the tool stays active for the next label; otherwise
                // the surface drops back to Pointer.
                if (!drawArea.ContinuousDrawingLabel())
                {
                    drawArea.ActiveTool = DrawToolType.Pointer;
                }
            }
        }

        public new static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }

        public new static void OnMouseClick(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }

        public new static void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, System.Windows.Forms.MouseEventArgs e)
        {
        }


        public new static void OnDelKeyDown(ISurfaceBox surfacebox, MouseEventArgs e)
        {
        }

        public new static void OnDel2KeyDown(ISurfaceBox surfacebox, MouseEventArgs e)
        {
        }

        public new static void beginWithNewObject()
        {
        }
    }
}
