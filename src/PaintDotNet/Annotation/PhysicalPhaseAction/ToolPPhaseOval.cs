/*
 * Lets the user drag out an oval region: a press adds a 1-by-1 DrawPPhaseOval at the cursor, a
 * left-button drag moves handle 5 of the object at GraphicsList[0], and the release hands the
 * oval's Rectangle to PPhaseActionOval and removes the temporary object from the surface.
 */
using PaintDotNet.Annotation.Action;
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet.Annotation.Enum;
namespace PaintDotNet.Annotation.PhysicalPhaseAction
{
    public class ToolPPhaseOval : ToolObject
    {
        private static DrawPPhaseOval drawObject;
        public ToolPPhaseOval(ISurfaceBox surface)
        {
            this.Cursor = new Cursor(PaintDotNet.Resources.PdnResources.GetResourceStream(@"Cursors.AnnotationPencil.cur"));
        }

        /// <summary>
        /// Any button creates a new oval here, replacing the static field; OnMouseUp reads that
        /// field and leaves it set, and only beginWithNewObject clears it.
        /// </summary>
        public new static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            Point point = Tool.GetEventPointInArea(drawArea, e.Location);
            drawObject = new DrawPPhaseOval(drawArea, point.X, point.Y, 1, 1);
            drawObject.ISurfaceBox = drawArea;
            ToolObject.AddNewObject(drawArea, drawObject);
        }

        public new static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
            Point p = Tool.GetEventPointInArea(drawArea, e.Location);
            if (e.Button == MouseButtons.Left)
            {
                drawArea.GraphicsList[0].MoveHandleTo(p, 5);
                drawArea.Refresh();
                drawArea.GraphicsList.Dirty = true;
            }
        }
        public new static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
            drawArea.PPhaseActionOval(drawObject.Rectangle);
            ToolObject.RemoveOldObject(drawArea, drawObject);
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
            drawObject = null;
        }
    }
}
