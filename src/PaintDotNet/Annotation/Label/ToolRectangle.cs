/*
 * Drags out a rectangle annotation with the left button. A press adds a 1x1 DrawRectangle at the
 * pointer. Moves with the button held pull handle 5 of the object at index 0 of GraphicsList to
 * the pointer, so that slot is assumed to hold the rectangle just created. Releasing the left
 * button ends the rectangle, switches to Pointer unless continuous drawing is on, and calls
 * OnMouseUpTwo.
 */
using System.Drawing;
using System.Windows.Forms;
using System;

namespace PaintDotNet.Annotation.Label
{
    public class ToolRectangle :
        ToolObject
    {
        /// <summary>
        /// Created once from the embedded rectangle cursor resource.
        /// </summary>
        private static Cursor cursor =
            new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationRectangle.cur"));

        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point mousePosPixel = Tool.GetEventPointInArea(drawArea, e.Location);
                // A press at (30, 60) starts a 1x1 rectangle at (30, 60) that the drag then
                // enlarges.
                DrawRectangle myTool = new DrawRectangle(drawArea, mousePosPixel.X, mousePosPixel.Y, 1, 1);
                myTool.ISurfaceBox = drawArea;
                AddNewObject(drawArea, myTool);
            }
            
        }

        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
            Point currentPtInver = Tool.GetEventPointInArea(drawArea, e.Location);

            if (e.Button == MouseButtons.Left)
            {
                
                // Resizes by moving handle 5 of the rectangle at index 0 to the pointer.
                drawArea.GraphicsList[0].MoveHandleTo(currentPtInver,
                    5);
                drawArea.Refresh();
                // Flags the list as modified after each repaint.
                drawArea.GraphicsList.Dirty = true;

            }
        }

        public static new void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {

                // With continuous drawing on, the tool stays active so the next press starts
                // another rectangle.
                if (!drawArea.ContinuousDrawingLabel())
                    drawArea.ActiveTool = Annotation.Enum.DrawToolType.Pointer;
                OnMouseUpTwo(drawArea, e);
            }


        }

        #region Unused
        /// <summary>
        /// These hide the base handlers and have no effect here.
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
