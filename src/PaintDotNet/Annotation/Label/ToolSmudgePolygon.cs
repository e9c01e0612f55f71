/*
 * Builds smudge polygons click by click, and removes them all on the secondary delete key. The
 * first left press creates a DrawSmudgePolygon and adds it to the draw area. Later left presses
 * add points with setNextPoint. A press with another button clears the in-progress reference and
 * calls OnMouseUpTwo. Unlike the other multi-click tools, this never switches to the Pointer tool.
 * OnDel2KeyDown deletes every DrawSmudgePolygon object in the list.
 */
using System.Drawing;
using System.Windows.Forms;
using System;

namespace PaintDotNet.Annotation.Label
{
    public class ToolSmudgePolygon :
        ToolObject
    {
        /// <summary>
        /// The polygon being built, shared by all instances. Null means the next left press starts
        /// a new one.
        /// </summary>
        private static DrawSmudgePolygon newPolygon = null;

        public ToolSmudgePolygon() {
          // Each instance loads its own pencil cursor from the embedded resources.
          Cursor = new System.Windows.Forms.Cursor(PdnResources.GetResourceStream("Cursors.AnnotationPencil.cur"));
        }

        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {

            if (e.Button == MouseButtons.Left)
            {
                Point current = Tool.GetEventPointInArea(drawArea, e.Location);
                // With no polygon in progress, this click creates one and adds it to the draw
                // area.
                if (newPolygon == null)
                {
                    newPolygon = new DrawSmudgePolygon(drawArea, current.X, current.Y);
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
                // The tool stays active after a polygon ends, and the next left press starts
                // another polygon.
                newPolygon = null;
                OnMouseUpTwo(drawArea, e);

            }
        }
        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }
        public static new void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Forgets the polygon in progress. Points already placed stay in the draw area.
        /// </summary>
        public static new void beginWithNewObject()
        {
            newPolygon = null;
        }

        public static new void OnDel2KeyDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            // A missing draw area, a missing list or an empty list leaves everything untouched,
            // with no repaint.
            if (drawArea != null &&
                drawArea.GraphicsList != null &&
                drawArea.GraphicsList.Count > 0)
            {
                // Iterates from the last index down, so a removal never shifts an entry that has
                // not yet been checked.
                for (int i = drawArea.GraphicsList.Count - 1; i >= 0; i--)
                {
                    if (drawArea.GraphicsList[i].drawToolType == Annotation.Enum.DrawToolType.DrawSmudgePolygon)
                        drawArea.GraphicsList.RemoveObj(drawArea.GraphicsList[i]);
                }
                // Repaints once after every matching polygon is removed.
                drawArea.Refresh();
            }
        }

        #region Unused
        /// <summary>
        /// These hide the base handlers with new and do nothing.
        /// </summary>
        public static new void OnMouseClick(ISurfaceBox drawArea, MouseEventArgs e)
        {

        }
        public static new void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, MouseEventArgs e)
        {

        }

        public static new void OnDelKeyDown(ISurfaceBox surfacebox, MouseEventArgs e)
        {
        }
        #endregion
    }
}
