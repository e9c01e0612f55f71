/*
 * Lets the user drag out a rectangular region for phase extraction. A left press adds a 1-by-1
 * DrawPPhaseRectangle at the cursor, a left-button move drags its handle 5, the bottom-right
 * corner, and a left release passes the final Rectangle to PPhaseActionRectangle and removes the
 * temporary object. The shape lives in one static field shared by every surface.
 */
using PaintDotNet.Annotation.Action;
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet.Annotation.Enum;
namespace PaintDotNet.Annotation.PhysicalPhaseAction
{
    public class ToolPPhaseRectangle : ToolObject
    {
        private static DrawPPhaseRectangle rectangle;

        public ToolPPhaseRectangle(ISurfaceBox surface)
        {
            this.Cursor = new Cursor(PaintDotNet.Resources.PdnResources.GetResourceStream(@"Cursors.AnnotationPencil.cur"));
        }

        /// <summary>
        /// Only a left press starts a rectangle, but mouse-up still reads the static field. The
        /// field holds the rectangle being drawn, or is null when none is.
        /// </summary>
        public new static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point p = Tool.GetEventPointInArea(drawArea, e.Location);
                rectangle = new DrawPPhaseRectangle(drawArea, p.X, p.Y, 1, 1);
                rectangle.ISurfaceBox = drawArea;
                ToolObject.AddNewObject(drawArea, rectangle);
            }
        }

        public new static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
            Point p = Tool.GetEventPointInArea(drawArea, e.Location);
            if (e.Button == MouseButtons.Left)
            {
                // Resizes the object at GraphicsList[0]; when that is the new rectangle, pressing
                // at (10,10) and moving to (40,30) makes it (10,10,30,20).
                drawArea.GraphicsList[0].MoveHandleTo(p, 5);
                drawArea.Refresh();
                drawArea.GraphicsList.Dirty = true;
            }
        }

        public new static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
            // A release of another button, or with no rectangle in progress, changes nothing.
            if (e.Button != MouseButtons.Left || rectangle == null)
            {
                return;
            }
            drawArea.PPhaseActionRectangle(rectangle.Rectangle);
            ToolObject.RemoveOldObject(drawArea, rectangle);
            // Clearing the field makes a later stray release return early.
            rectangle = null;
        }

        public new static void OnMouseClick(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }

        public new static void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, MouseEventArgs e)
        {
        }


        public new static void OnDelKeyDown(ISurfaceBox surfacebox, MouseEventArgs e)
        {
        }


        public new static void OnDel2KeyDown(ISurfaceBox surfacebox, MouseEventArgs e)
        {
        }

        public static void beginWithNewObject()
        {
        }
    }
}
