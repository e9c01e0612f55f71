/*
 * Builds a DrawMulLineA from mouse events using two static fields shared by every surface: the
 * line being drawn and a count of left presses. A left press creates the line at the click, adds
 * it to the surface and gives it six empty RectangleFList entries, and moves then set its second
 * vertex. Because OnMouseUp clears both fields, each line is made in one press, drag and release,
 * and any other button ends drawing and may return to the pointer tool.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using PaintDotNet.Annotation.Action;
using PaintDotNet.Annotation.Enum;

namespace PaintDotNet.Annotation.PhysicalPhaseAction
{
    public class ToolDrawMulLineA : ToolObject
    {
        private static DrawMulLineA newMulLine = null;
        private static int clickCount = 0;
        public new static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ++clickCount;
                Point p = Tool.GetEventPointInArea(drawArea, e.Location);
                if (newMulLine == null)
                {
                    newMulLine = new DrawMulLineA(drawArea, p.X, p.Y);
                    newMulLine.ISurfaceBox = drawArea;
                    AddNewObject(drawArea, newMulLine);
                    for (int index = 0; index < 6; ++index)
                        newMulLine.RectangleFList.Add(new RectangleF());
                }
                drawArea.Refresh();
            }
            else
            {
                // If a line is still in progress, clearing pointChange stops its Draw from
                // resetting pointL to the first vertex.
                if (newMulLine != null)
                    newMulLine.pointChange = false;
                clickCount = 0;
                newMulLine = null;
                if (!drawArea.ContinuousDrawingMeasure())
                    drawArea.ActiveTool = DrawToolType.Pointer;
            }
        }

        public new static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
            Point p = Tool.GetEventPointInArea(drawArea, e.Location);
            if (newMulLine == null || drawArea.GraphicsList[0] == null)
                return;
            // With one press so far, the first move appends the second vertex and later moves
            // overwrite it, so the line follows the cursor as two points.
            if (clickCount == 1)
            {
                if (newMulLine.pointArray.Count == 1)
                    newMulLine.setNextPoint(p);
                else
                    newMulLine.pointArray[1] = (PointF)p;
            }
            drawArea.Refresh();
            drawArea.GraphicsList.Dirty = true;
        }

        public new static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
            ToolDrawMulLineA.beginWithNewObject();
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
            newMulLine = null;
            clickCount = 0;
        }
    }
}
