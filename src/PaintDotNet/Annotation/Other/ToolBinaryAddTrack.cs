/*
 * Freehand track that is handed to the surface's add-polygon action. A first left press creates a
 * DrawBinaryAddTrack. From then on, every mouse move appends the pointer position through
 * setNextPoint, whether or not a button is held, and so does each later left press. A press with
 * any other button hands pointArray to BinaryActionAddPolygon, removes the preview and clears the
 * static drawObject, which also stops OnMouseMove from adding points.
 */
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet.Annotation.Other;
using PaintDotNet.Annotation;
using PaintDotNet.Annotation.Enum;

namespace PaintDotNet.Annotation.Other
{
    public class ToolBinaryAddTrack : ToolObject
    {
        /// <summary>
        /// Shared by all surfaces; while it is non-null, pointer movement keeps extending it.
        /// </summary>
        private static DrawBinaryAddTrack drawObject;

        public static new void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            // On Polygon, mouse down lays new point.
            if (e.Button == MouseButtons.Left)
            {
                Point eventLocation = GetEventPointInArea(drawArea, e.Location);

                // Define a new polygon.
                if (drawObject == null)
                {
                    drawObject = new DrawBinaryAddTrack(drawArea, eventLocation.X, eventLocation.Y);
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
                // A non-left press with no track started does nothing.
                if (drawObject != null)
                {
                    // Same ending order as the polygon tool: hand over the points, remove the
                    // preview, clear the reference, then possibly return to Pointer.
                    drawArea.BinaryActionAddPolygon(drawObject.pointArray);
                    RemoveOldObject(drawArea, drawObject);
                    drawObject = null;
                    if (drawArea.ContinuousBinaryAction() == false)
                    {
                        drawArea.ActiveTool = DrawToolType.Pointer;
                    }

                    OnMouseUpTwo(drawArea, e);
                }
            }
        }

        /// <summary>
        /// Clears the reference only; no points are added until the next left press creates a
        /// track.
        /// </summary>
        public static void beginWithNewObject()
        {
            drawObject = null;
        }

        /// <summary>
        /// Each move event adds one point, so the point count follows how often moves are reported,
        /// not how far the pointer travels.
        /// </summary>
        public static  void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (drawObject != null)
            {
                Point eventLocation = GetEventPointInArea(drawArea, e.Location);
                drawObject.setNextPoint(eventLocation);
                drawArea.Refresh();
            }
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
    }
}
