/*
 * Builds a measurement from six left clicks, with a preview point that follows the mouse between
 * clicks. The static newCircle and clickCount carry the shape in progress from event to event: the
 * first click creates and adds it, each later click fixes one more point, and OnMouseMove keeps
 * overwriting the point just past the last fixed one. The sixth click finishes the shape, while a
 * right click or a double-click ends it early and, at some counts, deletes it. beginWithNewObject
 * clears both fields so the next click starts afresh.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
namespace PaintDotNet.Annotation.Measure
{
    public class ToolMeasureCenterCenterSize : ToolMeasureObject
    {
        /// <summary>
        /// Null whenever no shape is being built; being static, it is one value for every surface.
        /// </summary>
        static MeasureCenterCenterSize newCircle = null;
        /// <summary>
        /// Left single clicks since the shape began; 0 means idle and 6 finishes it.
        /// </summary>
        static int clickCount = 0;
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {

            // In WinForms the second press of a double-click arrives with Clicks == 2, so only the
            // first press is counted here and the second goes to the else branch.
            if (e.Button == MouseButtons.Left && e.Clicks != 2)
            {
                clickCount++;
                if (clickCount == 1)
                {
                    Point p = Tool.GetEventPointInArea(drawArea, e.Location);

                    if (newCircle == null)
                    {
                        newCircle = new MeasureCenterCenterSize(drawArea, p.X, p.Y, true);
                        newCircle.ISurfaceBox = drawArea;
                        AddNewObject(drawArea, newCircle);
                    }
                }
                // Keeps pointArray.Count equal to clickCount. After a move, the preview point
                // already fills this slot and stays as the fixed point. With no move since the
                // last click, the click point is appended instead.
                if (clickCount > 1 && newCircle != null && newCircle.pointArray.Count < clickCount)
                    newCircle.setNextPoint(Tool.GetEventPointInArea(drawArea, e.Location));
                if (clickCount == 6)
                {
                    newCircle.pointChange = false;
                    clickCount = 0;
                    newCircle = null;
                    ToolObject.OnMouseUpTwo(drawArea, e);
                    if(!drawArea.ContinuousDrawingMeasure())
                    drawArea.ActiveTool = PaintDotNet.Annotation.Enum.DrawToolType.Pointer;

                }
            }
            else
            {
                if (newCircle != null)
                {
                    // A non-left press after one to four clicks, or a double-click before the
                    // sixth click, deletes the unfinished shape by removing the first GraphicsList
                    // entry with its tool type.
                    if ((e.Clicks == 1 && clickCount < 5 && clickCount > 0)|| (e.Clicks == 2 && clickCount < 6))
                    {
                            for (int i = 0; i < (drawArea.GraphicsList.Count); i++)
                            {
                                if (drawArea.GraphicsList[i].drawToolType == newCircle.drawToolType)
                                {
                                    drawArea.GraphicsList.RemoveAt(i);
                                    break;
                                }
                            }
                        
                    }
                }
                if (newCircle != null)
                    newCircle.pointChange = false;
                clickCount = 0;
                newCircle = null;
                ToolObject.OnMouseUpTwo(drawArea, e);
                if (!drawArea.ContinuousDrawingMeasure())
                {
                    drawArea.ActiveTool = PaintDotNet.Annotation.Enum.DrawToolType.Pointer;
                }
            }
        }
        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {

            Point p = Tool.GetEventPointInArea(drawArea, e.Location);
            if (newCircle != null)
            {
                if (clickCount < 6)
                {
                    if (drawArea.GraphicsList[0] != null)
                    {
                        if (clickCount == 1)
                        {
                            if (newCircle.pointArray.Count == 1)
                                newCircle.setNextPoint(p);
                            else
                                newCircle.pointArray[1] = p;
                        }
                        // From the second click, indices 0 to clickCount-1 hold fixed points, so
                        // index clickCount is the preview point.
                        if (clickCount > 1)
                        {
                            if (newCircle.pointArray.Count == clickCount)
                                newCircle.setNextPoint(p);
                            else
                                newCircle.pointArray[clickCount] = p;
                        }
                        drawArea.Refresh();
                        drawArea.GraphicsList.Dirty = true;
                    }
                }
            }
        }
        public static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }

        public static void OnMouseClick(ISurfaceBox surfacebox, MouseEventArgs e)
        {
        }

        public static void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, MouseEventArgs e)
        {
        }

        public static void OnDelKeyDown(ISurfaceBox surfacebox, MouseEventArgs e)
        {
        }

        public static void OnDel2KeyDown(ISurfaceBox surfacebox, MouseEventArgs e)
        {
        }
        /// <summary>
        /// Forgets any shape in progress without removing it from GraphicsList.
        /// </summary>
        public static void beginWithNewObject()
        {
            newCircle = null;
            clickCount = 0;
        }
    }
}
