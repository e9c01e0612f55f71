/*
 * Draws a straight line annotation by dragging with the left button. A press creates a DrawLine
 * from the pointer to a point one pixel down and right. Each move with the button held drags
 * handle 2 of the object at index 0 of GraphicsList to the pointer. The release finishes the line
 * and passes the event to OnMouseUpTwo. Every move, with or without a button, also sets the draw
 * area's cursor to this tool's line cursor.
 */
using System.Drawing;
using System.Windows.Forms;
using System;

namespace PaintDotNet.Annotation.Label
{
    public class ToolLine :
        ToolObject
    {
        /// <summary>
        /// Loaded once, when the type is first used, and assigned to the draw area on every mouse
        /// move.
        /// </summary>
        private static Cursor cursor =
            new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationLine.cur"));

        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point mousePosPixel = Tool.GetEventPointInArea(drawArea, e.Location);
                // The end point is offset by one pixel, so a press at (10, 20) gives a line from
                // (10, 20) to (11, 21) rather than one of zero length.
                DrawLine myTool = new DrawLine(drawArea, mousePosPixel.X, mousePosPixel.Y, (mousePosPixel.X + 1), (mousePosPixel.Y + 1));
                myTool.ISurfaceBox = drawArea;
                AddNewObject(drawArea, myTool);
            }
            
        }

        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
            Point currentPtInver = Tool.GetEventPointInArea(drawArea, e.Location);

            // Set on every move, so the line cursor comes back even if something else changed it.
            drawArea.Cursor = cursor;

            if (e.Button == MouseButtons.Left)
            {
       
                // Skips the drag when slot 0 holds null.
                if (drawArea.GraphicsList[0] != null)
                {
                    // Moves handle 2 of the line at index 0 to the pointer while the other end
                    // stays at the press point.
                    drawArea.GraphicsList[0].MoveHandleTo(currentPtInver,
                        2);
                    drawArea.Refresh();
                    drawArea.GraphicsList.Dirty = true;
                }
            }
        }

        public static new void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Unless continuous drawing is on, the tool reverts to Pointer after one line.
                if (!drawArea.ContinuousDrawingLabel())
                    drawArea.ActiveTool = Annotation.Enum.DrawToolType.Pointer;
                OnMouseUpTwo(drawArea, e);
            }
        }

        #region Unused
        /// <summary>
        /// These members hide the base ones and do nothing here.
        /// </summary>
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
