/*
 * Builds a closed curve one vertex per left click. The first left press creates a DrawClosedCurve
 * at the pointer and adds it to the draw area. Later left presses append points through
 * setNextPoint, and a press with any other button finishes the curve. The static newPolygon holds
 * the curve in progress between calls and is shared by all instances. It must be cleared, by a
 * non-left press or by beginWithNewObject, before a new curve can start.
 */
using System.Drawing;
using System.Windows.Forms;
using System;

namespace PaintDotNet.Annotation.Label
{
    public class ToolClosedCurve :
        ToolObject
    {
        /// <summary>
        /// Null while no curve is being built.
        /// </summary>
        private static DrawClosedCurve newPolygon = null;

        /// <summary>
        /// Each instance loads its own pencil cursor from the embedded resources.
        /// </summary>
        public ToolClosedCurve() {
          Cursor = new System.Windows.Forms.Cursor(PdnResources.GetResourceStream("Cursors.AnnotationPencil.cur"));
        }

        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point current = Tool.GetEventPointInArea(drawArea, e.Location);
                // Null here means no curve is in progress, so this click becomes the curve's first
                // point.
                if (newPolygon == null)
                {
                    newPolygon = new DrawClosedCurve(drawArea, current.X, current.Y);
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
                // Cleared before the tool switch, so a later left press opens a new curve instead
                // of extending this one.
                newPolygon = null;
                if (!drawArea.ContinuousDrawingLabel())
                    drawArea.ActiveTool = Annotation.Enum.DrawToolType.Pointer;
                OnMouseUpTwo(drawArea, e);
            }
        }
        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }
        public static new void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }

        #region Unused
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
        /// Drops the reference to the curve in progress. The curve already added to the draw area
        /// stays there.
        /// </summary>
        public static new void beginWithNewObject()
        {
            newPolygon = null;
        }
        #endregion
    }
}
