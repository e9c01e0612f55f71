/*
 * Draws a line with one arrowhead by dragging with the left button. A press adds a
 * DrawOneArrowLine from the pointer to one pixel down and right. Moves with the left button held
 * drag handle 2 of the object at index 0 of GraphicsList to the pointer. The release completes it
 * and calls OnMouseUpTwo. Every move also sets the draw area's cursor to the line cursor.
 */
using System.Windows.Forms;
using System.Drawing;
using System;

namespace PaintDotNet.Annotation.Label
{
    public class ToolOneArrowLine :
        ToolObject
    {

         /// <summary>
         /// Loaded once from the embedded line cursor resource.
         /// </summary>
         private static Cursor cursor =
            new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationLine.cur"));

        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point mousePosPixel = Tool.GetEventPointInArea(drawArea, e.Location);
                // A press at (100, 50) gives a line from (100, 50) to (101, 51). The second point
                // is then dragged by later moves.
                DrawOneArrowLine myTool = new DrawOneArrowLine(drawArea,
                    mousePosPixel.X, mousePosPixel.Y, (mousePosPixel.X + 1), (mousePosPixel.Y + 1));
                myTool.ISurfaceBox = drawArea;
                AddNewObject(drawArea, myTool);
            }
            
        }

        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
            Point currentPtInver = Tool.GetEventPointInArea(drawArea, e.Location);

            // Reapplied on every move so the line cursor stays shown while this tool is active.
            drawArea.Cursor = cursor;

            if (e.Button == MouseButtons.Left)
            {
                // Assumes the arrow line made on press still sits at index 0.
                drawArea.GraphicsList[0].MoveHandleTo(currentPtInver,
                    2);
                drawArea.Refresh();
                drawArea.GraphicsList.Dirty = true;
            }
        }

        public static new void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // With continuous drawing off, a single arrow line returns the user to Pointer.
                if (!drawArea.ContinuousDrawingLabel())
                    drawArea.ActiveTool = Annotation.Enum.DrawToolType.Pointer;
                OnMouseUpTwo(drawArea, e);
            }
        }


        #region Unused
        /// <summary>
        /// These hide the base handlers with new and do nothing.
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
