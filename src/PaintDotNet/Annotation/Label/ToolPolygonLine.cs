/*
 * Draws a polyline with a rubber-band last point. The first left press creates a DrawPolygonLine
 * and adds it to the draw area. Each later left press fixes a point with setNextPoint. While a
 * line is in progress, every mouse move, with or without a button, overwrites the last entry of
 * pointArray with the pointer, so that point follows the mouse. A press with another button ends
 * the line.
 */
using System.Drawing;
using System.Windows.Forms;
using System;

namespace PaintDotNet.Annotation.Label
{
    public class ToolPolygonLine :
        ToolObject
    {
        /// <summary>
        /// Null while no line is in progress. Mouse moves read it and change the line only when it
        /// is set.
        /// </summary>
        private static DrawPolygonLine newPolygon = null;
        
        private static Cursor cursor =
            new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationPencil.cur"));

        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point current = Tool.GetEventPointInArea(drawArea, e.Location);
                // The first left click creates the line at the pointer.
                if (newPolygon == null)
                {
                    newPolygon = new DrawPolygonLine(drawArea, current.X, current.Y);
                    newPolygon.ISurfaceBox = drawArea;
                    AddNewObject(drawArea, newPolygon);
                }
                else // continue adding points to our polygon.
                {
                    // Adds the click as the next vertex of the line in progress.
                    newPolygon.setNextPoint(current);
                }
                drawArea.Refresh();
            }
            else // right button
            {
                // Ends the line, so later moves no longer drag its last point.
                newPolygon = null;
                if (!drawArea.ContinuousDrawingLabel())
                    drawArea.ActiveTool = Annotation.Enum.DrawToolType.Pointer;
                OnMouseUpTwo(drawArea, e);
            }
        }
        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (newPolygon != null)
            {
                Point current = Tool.GetEventPointInArea(drawArea, e.Location);
                // Counts on pointArray holding at least one point. Slot Count - 1 is the point
                // that follows the pointer.
                int pCount = newPolygon.pointArray.Count;

                // If pointArray holds 3 points, index 2 becomes the pointer position on every
                // move, while indices 0 and 1 stay where they were clicked.
                newPolygon.pointArray[pCount - 1] = (PointF)current;
                drawArea.Refresh();
            }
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
        /// Drops the line in progress, so mouse moves stop changing it.
        /// </summary>
        public static new void beginWithNewObject()
        {
            newPolygon = null;
        }
    }
}
