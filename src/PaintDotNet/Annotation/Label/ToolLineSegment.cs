/*
 * Creates line segment annotations with a left-button drag. A press adds a DrawLineSegment whose
 * end sits one pixel diagonally from its start. Moves with the left button held drag handle 2 of
 * the object at index 0 of GraphicsList to the pointer. The release ends the segment and forwards
 * the event to OnMouseUpTwo. Every mouse move also puts this tool's line cursor on the draw area.
 */
using System.Drawing;
using System.Windows.Forms;
using System;

namespace PaintDotNet.Annotation.Label
{
    public class ToolLineSegment :
        ToolObject
    {
         /// <summary>
         /// Created once from the embedded line cursor resource and reused on every move.
         /// </summary>
         private static Cursor cursor =
            new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationLine.cur"));

        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point mousePosPixel = Tool.GetEventPointInArea(drawArea, e.Location);
                // A press at (5, 5) gives a segment from (5, 5) to (6, 6), so it never starts with
                // zero length.
                DrawLineSegment myTool = new DrawLineSegment(drawArea, mousePosPixel.X, mousePosPixel.Y, (mousePosPixel.X + 1), (mousePosPixel.Y + 1));
                myTool.ISurfaceBox = drawArea;
                AddNewObject(drawArea, myTool);
            }            
        }

        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
            Point currentPtInver = Tool.GetEventPointInArea(drawArea, e.Location);

            // Applied on each move, whether or not a button is pressed.
            drawArea.Cursor = cursor;

            if (e.Button == MouseButtons.Left)
            {
               
                // Treats index 0 as the segment just added and moves its handle 2 to the pointer.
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
                // Switches to Pointer after one segment unless continuous drawing is on.
                if (!drawArea.ContinuousDrawingLabel())
                    drawArea.ActiveTool = Annotation.Enum.DrawToolType.Pointer;
                OnMouseUpTwo(drawArea, e);
            }
        }

        #region Unused
        /// <summary>
        /// These hide the base handlers and have no effect for this tool.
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
