/*
 * Mouse handling for drawing a polygon whose points go to the surface's add-polygon action. The
 * static drawObject holds the one polygon being built. The first left press creates a
 * DrawBinaryAddPolygon and adds it to the surface, and later left presses append points. A press
 * with any other button hands the point list to BinaryActionAddPolygon, removes the preview and
 * resets the field.
 */
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet.Annotation;
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Annotation.Other;


namespace PaintDotNet.Annotation.Other
{
    public class ToolBinaryAddPolygon : ToolObject
    {
        /// <summary>
        /// Static, so every surface using this tool shares one polygon in progress; null means the
        /// next left press starts a new one.
        /// </summary>
        private static DrawBinaryAddPolygon drawObject;

        public static new void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            // On Polygon, mouse down lays new point.
            if (e.Button == MouseButtons.Left)
            {
                Point eventLocation = GetEventPointInArea(drawArea, e.Location);

                // Define a new polygon.
                if (drawObject == null)
                {
                    drawObject = new DrawBinaryAddPolygon(drawArea, eventLocation.X, eventLocation.Y);
                    drawObject.ISurfaceBox = drawArea;
                    AddNewObject(drawArea, drawObject);
                }
                else  // Add new point to existing polygon.
                {
                    drawObject.setNextPoint(eventLocation);
                }
                drawArea.Refresh();
            }
            else if (drawObject != null)
            {
                // A non-left press with nothing started is ignored. The points are handed over
                // before RemoveOldObject and before the field is cleared, since both steps need
                // the object.
                drawArea.BinaryActionAddPolygon(drawObject.pointArray);
                RemoveOldObject(drawArea, drawObject);
                drawObject = null;
                // With continuous binary action off, the tool returns to Pointer after one
                // polygon; otherwise the next left press starts another.
                if (drawArea.ContinuousBinaryAction() == false)
                {
                    drawArea.ActiveTool = DrawToolType.Pointer;
                }

                OnMouseUpTwo(drawArea, e);
            }
        }

        public static new void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }

        public static new void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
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


        /// <summary>
        /// Only drops the reference; an object already added to the surface is not removed here.
        /// </summary>
        public static void beginWithNewObject()
        {
            drawObject = null;
        }
    }
}
