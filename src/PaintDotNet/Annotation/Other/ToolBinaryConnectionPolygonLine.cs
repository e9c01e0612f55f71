/*
 * Draws a connection line point by point and reports each segment to the surface as it is made.
 * Left presses create a DrawBinaryConnectionPolygonLine or extend it with setNextPoint. On the
 * following release, once at least two points exist and startPoint differs from endPoint, that
 * pair is sent to BinaryActionConnectionLine. A press with any other button removes the preview
 * and clears the static drawObject without handing over the point list.
 */
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet.Annotation.Other;
using PaintDotNet.Annotation;
using PaintDotNet.Annotation.Enum;

namespace PaintDotNet.Annotation.Other
{
    public class ToolBinaryConnectionPolygonLine : ToolObject
    {
        /// <summary>
        /// Static, so one line in progress is shared by all surfaces; null until the first left
        /// press.
        /// </summary>
        private static DrawBinaryConnectionPolygonLine drawObject;

        public static new void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            // On Polygon, mouse down lays new point.
            if (e.Button == MouseButtons.Left)
            {
                Point eventLocation = GetEventPointInArea(drawArea, e.Location);

                // Define a new polygon.
                if (drawObject == null)
                {
                    drawObject = new DrawBinaryConnectionPolygonLine(drawArea, eventLocation.X, eventLocation.Y);
                    drawObject.ISurfaceBox = drawArea;
                    AddNewObject(drawArea, drawObject);
                }
                else  // Add new point to existing polygon.
                {
                    drawObject.setNextPoint(eventLocation);
                }
                drawArea.Refresh();
            }
            else
            {
                // No point list is passed here; the segments were already sent one at a time by
                // OnMouseUp.
                RemoveOldObject(drawArea, drawObject);
                drawObject = null;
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
            // A release after the ending press finds drawObject null and does nothing. The release
            // after the first left press sees only one point and does nothing as well.
            if (drawObject != null && drawObject.pointArray != null)
            {
                if (drawObject.pointArray.Count > 1)
                {
                    // Skips zero-length segments, such as two clicks on the same spot.
                    if (drawObject.startPoint.X != drawObject.endPoint.X ||
                        drawObject.startPoint.Y != drawObject.endPoint.Y)
                    {
                        drawArea.BinaryActionConnectionLine(drawObject.startPoint, drawObject.endPoint);
                    }
                }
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
            drawObject = null;
        }
    }
}
