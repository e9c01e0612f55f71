/*
 * Click-by-click polygon whose points go to BinaryActionChoisePolygon. The static drawObject holds
 * the polygon under construction. The first left press creates a DrawBinaryChoisePolygon on the
 * surface, and later left presses call setNextPoint. A press with another button hands pointArray
 * over, removes the preview and clears the field. Moves, releases, clicks and key handlers do
 * nothing.
 */
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet.Annotation.Other;
using PaintDotNet.Annotation;
using PaintDotNet.Annotation.Enum;

namespace PaintDotNet.Annotation.Other
{
    public class ToolBinaryChoisePolygon : ToolObject
    {
        /// <summary>
        /// Null between polygons, and shared by every surface because it is static.
        /// </summary>
        private static DrawBinaryChoisePolygon drawObject;

        public static new void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            // On Polygon, mouse down lays new point.
            if (e.Button == MouseButtons.Left)
            {
                // The same converted point either starts the polygon or extends it.
                Point eventLocation = GetEventPointInArea(drawArea, e.Location);

                // Define a new polygon.
                if (drawObject == null)
                {
                    drawObject = new DrawBinaryChoisePolygon(drawArea, eventLocation.X, eventLocation.Y);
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
                // Order matters: the points are read and RemoveOldObject is given the object
                // before the field is set to null.
                drawArea.BinaryActionChoisePolygon(drawObject.pointArray);
                RemoveOldObject(drawArea, drawObject);
                drawObject = null;
                // With continuous action on, the tool stays active and the next left press begins
                // a fresh polygon.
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
        /// Drops the current reference so the next left press creates a new polygon; nothing is
        /// removed from the surface.
        /// </summary>
        public static void beginWithNewObject()
        {
            drawObject = null;
        }
    }
}
