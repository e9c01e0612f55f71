/*
 * Draws a diameter circle measurement by dragging. A left press creates the shape at the press
 * point, moves with the left button held set its second point, and the left release completes it.
 * A static moved flag records whether any drag came between press and release; without one, the
 * release removes the shape again. Other presses only return to the pointer tool unless continuous
 * measuring is on.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PaintDotNet.Annotation.Measure
{
    public class ToolMeasureDiameterCircle : ToolMeasureObject
    {
        /// <summary>
        /// Shape from the latest left press; each new press replaces it with a new shape.
        /// </summary>
        private static MeasureDiameterCircle measureDiameterCircle;
        /// <summary>
        /// Set by any left-button move and cleared at each left release.
        /// </summary>
        private static bool moved = false;
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left && !(e.Clicks == 2))
            {
                Point tempPoint = Tool.GetEventPointInArea(drawArea, e.Location);
                measureDiameterCircle = new MeasureDiameterCircle(drawArea, tempPoint.X, tempPoint.Y, true);
                measureDiameterCircle.ISurfaceBox = drawArea;
                AddNewObject(drawArea, measureDiameterCircle);
            }
            else
            {
                
                // A double click or another button creates nothing; it only leaves the tool unless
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
                // The shape's own moved flag is set as well as the static one that OnMouseUp
                // reads.
                if (measureDiameterCircle != null)
                    measureDiameterCircle.moved = true;
                moved = true;
                if (measureDiameterCircle != null && drawArea.GraphicsList[0] != null)
                {
                    // Assumes the constructor created at least two points.
                    measureDiameterCircle.pointArray[1] = (PointF)tempPoint;
                    drawArea.Refresh();
                    drawArea.GraphicsList.Dirty = true;
                }
            }
        }
        public static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // A press and release with no drag between them removes the first list entry of
                // this tool type. If such an entry is found the reference is cleared, so a plain
                // click leaves no shape behind.
                if (!moved)
                {
                    if (measureDiameterCircle != null)
                    {
                        for (int i = 0; i < drawArea.GraphicsList.Count; i++)
                        {
                            if (drawArea.GraphicsList[i].drawToolType == measureDiameterCircle.drawToolType)
                            {
                                drawArea.GraphicsList.RemoveAt(i);
                                measureDiameterCircle = null;
                                break;
                            }
                        }
                    }
                }
                moved = false;


                // Only a shape that was kept has its change flags cleared.
                if (measureDiameterCircle != null)
                {
                    measureDiameterCircle.pointChange = false;
                    measureDiameterCircle.mouseUpPointChange = false;
                }
                if (!drawArea.ContinuousDrawingMeasure())
                {
                    drawArea.ActiveTool = Annotation.Enum.DrawToolType.Pointer;
                }
                OnMouseUpTwo(drawArea, e);
            }
        }
        /// <summary>
        /// Press, move and release carry the drag, so these handlers do nothing.
        /// </summary>
        public static void OnMouseClick(ISurfaceBox surfacebox, MouseEventArgs e) { }

        public static void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, MouseEventArgs e) { }
        
        public static void OnDelKeyDown(ISurfaceBox surfacebox, MouseEventArgs e) { }
        
        public static void OnDel2KeyDown(ISurfaceBox surfacebox, MouseEventArgs e) { }

        /// <summary>
        /// Forgets the current shape; the moved flag is left as it is.
        /// </summary>
        public static void beginWithNewObject()
        {
            measureDiameterCircle = null;
        }
    }
}
