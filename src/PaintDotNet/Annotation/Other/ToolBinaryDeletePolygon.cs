/*
 * Click-by-click polygon that marks an area for the surface's delete action. The first left press
 * creates a DrawBinaryDeletePolygon and adds it to the surface, and later left presses append
 * vertices through setNextPoint. A press with any other button hands pointArray to
 * BinaryActionDelete, removes the preview and clears the static drawObject. The preview draws only
 * once three vertices exist.
 */
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet.Annotation.Other;
using PaintDotNet.Annotation;
using PaintDotNet.Annotation.Enum;


namespace PaintDotNet.Annotation.Other
{
    public class ToolBinaryDeletePolygon : ToolObject
    {
        /// <summary>
        /// Shared by all surfaces because it is static; null means no polygon is being built.
        /// </summary>
        private static DrawBinaryDeletePolygon drawObject;

        public static new void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            // On Polygon, mouse down lays new point.
            if (e.Button == MouseButtons.Left)
            {
                Point eventLocation = GetEventPointInArea(drawArea, e.Location);

                // Define a new polygon.
                if (drawObject == null)
                {
                    drawObject = new DrawBinaryDeletePolygon(drawArea, eventLocation.X, eventLocation.Y);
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
                if (drawObject != null)
                {
                    // The full vertex list is handed over, even with fewer than three points,
                    // before the preview is removed and the reference cleared.
                    drawArea.BinaryActionDelete(drawObject.pointArray);
                    RemoveOldObject(drawArea, drawObject);
                    drawObject = null;
                    // Unless continuous action is on, one delete polygon switches the tool back to
                    // Pointer.
                    if (drawArea.ContinuousBinaryAction() == false)
                    {
                        drawArea.ActiveTool = DrawToolType.Pointer;
                    }

                    OnMouseUpTwo(drawArea, e);
                }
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
        /// Clears only the reference; any preview already on the surface stays there.
        /// </summary>
        public static void beginWithNewObject()
        {
            drawObject = null;
        }
    }
}
