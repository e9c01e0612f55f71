/*
 * Records freehand pencil strokes. Each left press creates a new DrawPencil at the pointer and
 * adds it to the draw area. Every move with the left button held appends the pointer position to
 * that stroke. The release ends the stroke and calls OnMouseUpTwo. The stroke is reached through
 * the static newPolygon, which is set on press and read on move. With continuous drawing off, it
 * is cleared on release and the tool returns to Pointer. With continuous drawing on, the tool
 * stays active.
 */
using System.Drawing;
using System.Windows.Forms;
using System;

namespace PaintDotNet.Annotation.Label
{
    public class ToolPencil :
        ToolObject
    {
        /// <summary>
        /// The stroke being drawn. Moves add points only while it is non-null.
        /// </summary>
        private static DrawPencil newPolygon;
        
        /// <summary>
        /// Created once from the embedded pencil cursor resource and set on the draw area on every
        /// move.
        /// </summary>
        private static Cursor cursor =
            new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationPencil.cur"));

        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {            
            if (e.Button == MouseButtons.Left)
            {
                Point current = Tool.GetEventPointInArea(drawArea, e.Location);
                // A new object is made on every left press, so each press-drag-release gives a
                // separate stroke.
                newPolygon = new DrawPencil(drawArea, current.X, current.Y);
                newPolygon.ISurfaceBox = drawArea;
                AddNewObject(drawArea, newPolygon);
            }
            
        }

        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
            Point currentPtInver = Tool.GetEventPointInArea(drawArea, e.Location);

            // Assigned before the button checks, so it applies even on moves with no button
            // pressed.
            drawArea.Cursor = cursor;

            if (e.Button != MouseButtons.Left) return;
            // A left-button move with no stroke started, for example after a release with
            // continuous drawing off, adds nothing.
            if (newPolygon == null) return;
            Point mousePos = new Point(currentPtInver.X, currentPtInver.Y);

            // Each move adds one point, so a drag through (0,0), (3,1) and (6,2) leaves the stroke
            // with those points after its start point.
            newPolygon.AddPoint(mousePos);
            drawArea.GraphicsList.Dirty = true;
            drawArea.Refresh();
        }

        public static new void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // With continuous drawing on, the stroke is not reset here, and the next press replaces
                // the stroke anyway.
                if (!drawArea.ContinuousDrawingLabel())
                {
                    // Cleared before the tool switch, so no later move can extend this finished
                    // stroke.
                    newPolygon = null;
                    OnMouseUpTwo(drawArea, e);
                    drawArea.ActiveTool = Annotation.Enum.DrawToolType.Pointer;
                }
                else
                {
                    OnMouseUpTwo(drawArea, e);
                }
            }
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
        public static new void beginWithNewObject()
        {
            // nothing to do
        }
        #endregion
    }
}
