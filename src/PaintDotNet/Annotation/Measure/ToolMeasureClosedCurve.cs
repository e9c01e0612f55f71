/*
 * Builds a closed-curve measurement from any number of left clicks, with a preview point that
 * follows the mouse. The static newCurveLine and clickCount carry the curve between events: the
 * first left click creates and adds it, every left click raises the count, and OnMouseMove pads
 * and updates pointArray so that index clickCount is the moving point. A right click or
 * double-click ends the curve, deleting it when too few clicks came first, and clears the state.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace PaintDotNet.Annotation.Measure
{
    public class ToolMeasureClosedCurve : ToolMeasureObject
    {
        private static MeasureClosedCurve newCurveLine = null;
        private static int clickCount = 0;
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.Clicks != 2)
            {
                clickCount++;
                Point p = Tool.GetEventPointInArea(drawArea, e.Location);
                if (newCurveLine == null)
                {
                    newCurveLine = new MeasureClosedCurve(drawArea, p.X, p.Y, true);
                    newCurveLine.ISurfaceBox = drawArea;
                    ToolObject.AddNewObject(drawArea, newCurveLine);
                }
                // Clicks add no point themselves; pointArray catches up to clickCount on the next
                // move.
                drawArea.Refresh();
                
            }
            else
            {
                if (newCurveLine != null)
                {
                    // Deletes the curve on a right press after only the first click, or on a
                    // double-click that reaches here at clickCount 2 or less. Example: a click,
                    // then a double-click. The double-click's first press makes the count 2 and
                    // its second arrives with Clicks 2 at count 2, so the curve is removed.
                    if ((e.Clicks == 1 && clickCount == 1) || (e.Clicks == 2 && clickCount < 3))
                    {
                            for (int i = 0; i < (drawArea.GraphicsList.Count); i++)
                            {
                                if (drawArea.GraphicsList[i].drawToolType == newCurveLine.drawToolType)
                                {
                                    drawArea.GraphicsList.RemoveAt(i);
                                    break;
                                }
                            }
                       
                    }
                }
                if (newCurveLine != null)
                newCurveLine.pointChange = false;
                clickCount = 0;
                newCurveLine = null;
                ToolObject.OnMouseUpTwo(drawArea, e);
                if (!drawArea.ContinuousDrawingMeasure())
                    drawArea.ActiveTool = PaintDotNet.Annotation.Enum.DrawToolType.Pointer;
            }
        }

        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {

            Point p = Tool.GetEventPointInArea(drawArea, e.Location);
            if (newCurveLine != null)
            {
                if (drawArea.GraphicsList[0] != null)
                {
                    if (clickCount == 1)
                    {
                        if (newCurveLine.pointArray.Count == 1)
                            newCurveLine.setNextPoint(p);
                        else
                            newCurveLine.pointArray[1] = p;
                    }
                    if (clickCount > 1)
                    {
                        // A click with no move since the one before repeats the last point.
                        while (newCurveLine.pointArray.Count < clickCount)
                            newCurveLine.pointArray.Add(newCurveLine.pointArray[newCurveLine.pointArray.Count - 1]);
                        // Padding leaves Count at least clickCount, so p either lands at index
                        // clickCount or overwrites it. For example, two clicks at A with no move
                        // turn [A] into [A, A], then into [A, A, p].
                        if (newCurveLine.pointArray.Count == clickCount)
                            newCurveLine.setNextPoint(p);
                        else
                            newCurveLine.pointArray[clickCount] = p;
                    }
                    drawArea.Refresh();
                    drawArea.GraphicsList.Dirty = true;
                }
            }
        }
        /// <summary>
        /// Release does nothing; the curve changes only on press and move.
        /// </summary>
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
        public static void beginWithNewObject()
        {
            newCurveLine = null;
            clickCount = 0;
        }
    }
}
