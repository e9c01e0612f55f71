/*
 * Builds a polygon vertex by vertex. The first left press creates a DrawPolygon and adds it to the
 * draw area. Later left presses append points with setNextPoint. A press with any other button
 * closes the polygon. If the polygon then has two points or fewer, the object at index 0 of
 * GraphicsList is removed, so the code counts on the new polygon still being at index 0. The
 * polygon in progress is kept in the static newPolygon.
 */
using System.Drawing;
using System.Windows.Forms;
using System;

namespace PaintDotNet.Annotation.Label
{
    public class ToolPolygon :
        ToolObject
    {
        /// <summary>
        /// Null when no polygon is being built.
        /// </summary>
        private static DrawPolygon newPolygon = null;
        
        private static Cursor cursor =
            new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationPencil.cur"));

        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point current = Tool.GetEventPointInArea(drawArea, e.Location);
                // No polygon in progress, so this click opens one at the pointer.
                if (newPolygon == null)
                {
                    newPolygon = new DrawPolygon(drawArea, current.X, current.Y);
                    newPolygon.ISurfaceBox = drawArea;
                    AddNewObject(drawArea, newPolygon);
                }
                else // continue adding points to our polygon.
                {
                    newPolygon.setNextPoint(current);
                }
                drawArea.Refresh();
            }
            else // right button
            {
                // A polygon finished with two points or fewer is taken out of the list. For
                // example, a right click after a single left click removes that polygon. A right
                // click with no polygon started leaves the list alone.
                if (newPolygon != null && newPolygon.GetPoints().Count <= 2)
                {
                    drawArea.GraphicsList.RemoveAt(0);
                }

                // Cleared whether or not the polygon was kept, so the next left press starts a new
                // one.
                newPolygon = null;

                if (!drawArea.ContinuousDrawingLabel())
                    drawArea.ActiveTool = Annotation.Enum.DrawToolType.Pointer;
                OnMouseUpTwo(drawArea, e);
            }
        }
        /// <summary>
        /// Move, up, click and key events do nothing for this tool.
        /// </summary>
        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }
        public static new void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }
        public static new void OnMouseClick(ISurfaceBox surfacebox, MouseEventArgs e)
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
        /// Abandons the reference to any polygon in progress without removing it from the draw
        /// area.
        /// </summary>
        public static new void beginWithNewObject()
        {
            newPolygon = null;
        }
    }
}
