/*
 * Collects a polygon for phase extraction: each left press adds a vertex to one static
 * DrawPPhasePolygon, which is created and added to the surface on the first press. A press with
 * any other button finishes it, passing the vertex list to PPhaseActionPolygon, removing the
 * temporary object and clearing the field so the next left press starts a new polygon. Moves and
 * releases do nothing, so no preview follows the cursor between clicks.
 */
using PaintDotNet.Annotation.Action;
using System.Drawing;
using System.Windows.Forms;
namespace PaintDotNet.Annotation.PhysicalPhaseAction
{
    public class ToolPPhasePolygon : ToolObject
    {
        private static DrawPPhasePolygon drawObject;
        public ToolPPhasePolygon(ISurfaceBox surface)
        {
            this.Cursor = new Cursor(PaintDotNet.Resources.PdnResources.GetResourceStream(@"Cursors.AnnotationPencil.cur"));
        }

        public new static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point point = Tool.GetEventPointInArea(drawArea, e.Location);
                if (drawObject == null)
                {
                    drawObject = new DrawPPhasePolygon(drawArea, point.X, point.Y);
                    drawObject.ISurfaceBox = drawArea;
                    ToolObject.AddNewObject(drawArea, drawObject);
                }
                else
                {
                    drawObject.setNextPoint(point);
                }
                drawArea.Refresh();
            }
            else
            {
                if (drawObject == null)
                    return;
                // The object's own pointArray list is passed, not a copy.
                drawArea.PPhaseActionPolygon(drawObject.pointArray);
                ToolObject.RemoveOldObject(drawArea, drawObject);
                drawObject = null;
            }
        }

        public new static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }

        public new static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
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
