/*
 * Draws an inner-circle measurement with a left-button drag. The press creates the shape, moves
 * with the button held set its second point, and the release finishes it. A static moved flag
 * records whether a drag happened; a release without one removes the shape. After each left
 * release the static reference is cleared, and the tool returns to the pointer unless continuous
 * measuring is on.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PaintDotNet.Annotation.Measure
{
    public class ToolMeasureInnerCircle : ToolMeasureObject
    {
        /// <summary>
        /// Shape from the latest left press; null again after each left release.
        /// </summary>
        private static MeasureInnerCircle measureInnerCircle;
        /// <summary>
        /// True once the mouse has moved with the left button held since the last left release.
        /// </summary>
        private static bool moved = false;
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left && !(e.Clicks == 2))
            {
                Point tempPoint = Tool.GetEventPointInArea(drawArea, e.Location);
                measureInnerCircle = new MeasureInnerCircle(drawArea, tempPoint.X, tempPoint.Y, true);
                measureInnerCircle.ISurfaceBox = drawArea;
                AddNewObject(drawArea, measureInnerCircle);
            }
            else
            {

                // Other buttons and double clicks create nothing; they only leave the tool unless
                // continuous measuring is on.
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
                if (measureInnerCircle != null)
                    measureInnerCircle.moved = true;
                moved = true;
                // Index 1 of pointArray is the drag end that follows the cursor.
                if (measureInnerCircle != null && drawArea.GraphicsList[0] != null)
                {
                    measureInnerCircle.pointArray[1] = (PointF)tempPoint;
                    drawArea.Refresh();
                    drawArea.GraphicsList.Dirty = true;
                }
            }
        }
        public static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // A press with no move between it and the release removes the first list entry of
                // this tool type.
                if (!moved)
                {
                    if (measureInnerCircle != null)
                    {
                        for (int i = 0; i < drawArea.GraphicsList.Count; i++)
                        {
                            if (drawArea.GraphicsList[i].drawToolType == measureInnerCircle.drawToolType)
                            {
                                drawArea.GraphicsList.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }
                moved = false;

                if (measureInnerCircle != null)
                    measureInnerCircle.pointChange = false;
                if (!drawArea.ContinuousDrawingMeasure()) 
                    drawArea.ActiveTool = Annotation.Enum.DrawToolType.Pointer;
                OnMouseUpTwo(drawArea, e);
                // Cleared only after OnMouseUpTwo has run; the next press builds a new shape.
                measureInnerCircle = null;

            }
        }
        /// <summary>
        /// Press, move and release carry the drag, so these take no action.
        /// </summary>
        public static void OnMouseClick(ISurfaceBox surfacebox, MouseEventArgs e) { }

        public static void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, MouseEventArgs e) { }
        
        public static void OnDelKeyDown(ISurfaceBox surfacebox, MouseEventArgs e) { }
        public static void OnDel2KeyDown(ISurfaceBox surfacebox, MouseEventArgs e) { }

        /// <summary>
        /// Empty, because the state is already cleared at each left release.
        /// </summary>
        public static new void beginWithNewObject() { }
    }
}
