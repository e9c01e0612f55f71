/*
 * Draws an outer-circle measurement with a left-button drag. The press places the shape, dragging
 * moves its second point, and the release keeps it or, if the mouse never moved, removes it. The
 * shape reference and the moved flag are static and shared by the handlers; both are reset at each
 * left release. Afterwards the tool returns to the pointer unless continuous measuring is on.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PaintDotNet.Annotation.Measure
{
    public class ToolMeasureOuterCircle : ToolMeasureObject
    {
        /// <summary>
        /// Shape from the latest left press; cleared at the end of each left release.
        /// </summary>
        private static MeasureOuterCircle measureOuterCircle;
        /// <summary>
        /// Records a left-button move since the last release; OnMouseUp reads and then clears it.
        /// </summary>
        private static bool moved = false;
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left && !(e.Clicks == 2))
            {
                Point tempPoint = Tool.GetEventPointInArea(drawArea, e.Location);
                measureOuterCircle = new MeasureOuterCircle(drawArea, tempPoint.X, tempPoint.Y, true);
                measureOuterCircle.ISurfaceBox = drawArea;
                AddNewObject(drawArea, measureOuterCircle);
            }
            else
            {

                // No shape comes from a double click or another button; they only leave the tool
                // when continuous measuring is off.
                if (!drawArea.ContinuousDrawingMeasure())
                {
                    drawArea.ActiveTool = Annotation.Enum.DrawToolType.Pointer;
                }
            }
        }

        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
            Point tempPoint = Tool.GetEventPointInArea(drawArea, e.Location);
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (measureOuterCircle != null)
                    measureOuterCircle.moved = true;
                moved = true;
                if (measureOuterCircle != null && drawArea.GraphicsList[0] != null)
                {
                    // Index 1 is the dragged end; it follows the cursor on each move.
                    measureOuterCircle.pointArray[1] = (PointF)tempPoint;
                    drawArea.Refresh();
                    drawArea.GraphicsList.Dirty = true;
                }
            }
        }

        public static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // A release with no drag counts as a bare click, and the first list entry of this
                // tool type is removed.
                if (!moved)
                {
                    if (measureOuterCircle != null)
                    {
                        for (int i = 0; i < drawArea.GraphicsList.Count; i++)
                        {
                            if (drawArea.GraphicsList[i].drawToolType == measureOuterCircle.drawToolType)
                            {
                                drawArea.GraphicsList.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }
                moved = false;

                if (measureOuterCircle != null)
                    measureOuterCircle.pointChange = false;
                if (!drawArea.ContinuousDrawingMeasure()) 
                    drawArea.ActiveTool = Annotation.Enum.DrawToolType.Pointer;
                OnMouseUpTwo(drawArea, e);
                // Reset only after OnMouseUpTwo, so that call still runs while the shape is
                // referenced here.
                measureOuterCircle = null;

            }
        }
        /// <summary>
        /// The drag is handled by press, move and release, so these do nothing.
        /// </summary>
        public static void OnMouseClick(ISurfaceBox drawArea, MouseEventArgs e) { }
        public static void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, MouseEventArgs e) { }
        public static void OnDelKeyDown(ISurfaceBox surfacebox, MouseEventArgs e) { }
        public static void OnDel2KeyDown(ISurfaceBox surfacebox, MouseEventArgs e) { }

        /// <summary>
        /// Empty, since each left release already clears the state.
        /// </summary>
        public static new void beginWithNewObject() { }
    }
}
