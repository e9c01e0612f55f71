/*
 * Places a three-point circle measurement with three left clicks, keeping the shape in progress
 * and the click count in static fields shared by the handlers. The first click creates the shape.
 * OnMouseMove keeps the point at index clickCount under the cursor, and each click moves the count
 * on and so fixes that point. The third click, a double click or a click of another button ends
 * the shape, clears the state and returns to the pointer tool unless continuous measuring is on.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PaintDotNet.Annotation.Measure
{
    public class ToolMeasureCircle : ToolMeasureObject
    {
        /// <summary>
        /// Circle in progress, or null once it is finished or dropped.
        /// </summary>
        private static MeasureCircle newCircle;
        private static int clickCount = 0;
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left && !(e.Clicks == 2))
            {
                clickCount++;
                // Only the first click creates the shape; clicks two and three reuse it.
                if (clickCount == 1)
                {
                    Point tempPoint = Tool.GetEventPointInArea(drawArea, e.Location);
                    if (newCircle == null)
                    {
                        newCircle = new MeasureCircle(drawArea, tempPoint.X, tempPoint.Y, true);
                        newCircle.ISurfaceBox = drawArea;
                        AddNewObject(drawArea, newCircle);
                    }
                }
                // If the mouse has not moved since the first click, no second point exists yet, so
                // the click location becomes it.
                if (clickCount == 2 && newCircle != null && newCircle.pointArray.Count == 1)
                {
                    newCircle.setNextPoint(Tool.GetEventPointInArea(drawArea, e.Location));
                }
                // The third click adds no point; the third point is the one OnMouseMove put at
                // index 2.
                if (clickCount == 3)
                {
                    newCircle.pointChange = false;
                    clickCount = 0;
                    newCircle = null;
                    OnMouseUpTwo(drawArea, e);
                    if (!drawArea.ContinuousDrawingMeasure())
                        drawArea.ActiveTool = Annotation.Enum.DrawToolType.Pointer;
                }
            }
            else
            {
                if (newCircle != null)
                {
                    // While a shape is in progress clickCount is 1 or 2, so any double click
                    // removes the first list entry of this tool type. So does a single click of
                    // another button after just one click. Another button after two clicks keeps
                    // the shape with the points it has.
                    if ((e.Clicks == 1 && clickCount == 1)||
                        (e.Clicks == 2 && clickCount < 3))
                    {
                        for (int i = 0; i < drawArea.GraphicsList.Count; i++)
                        {
                            if (drawArea.GraphicsList[i].drawToolType == newCircle.drawToolType)
                            {
                                drawArea.GraphicsList.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }

                if(newCircle != null)
                    newCircle.pointChange = false;
                clickCount = 0;
                newCircle = null;
                OnMouseUpTwo(drawArea, e);
                if (!drawArea.ContinuousDrawingMeasure())
                {
                    drawArea.ActiveTool = Annotation.Enum.DrawToolType.Pointer;
                }
            }
        }

        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
            Point mousePoint = Tool.GetEventPointInArea(drawArea, e.Location);

            if (newCircle != null)
            {
                // Index 1 follows the cursor after one click and index 2 after two; e.g. click at
                // (10,10), then move to (40,10): (40,10) becomes the second point.
                if (clickCount < 3)
                {
                    if (drawArea.GraphicsList[0] != null)
                    {
                        if (clickCount == 1)
                        {
                            if (newCircle.pointArray.Count == 1)
                                newCircle.setNextPoint(mousePoint);
                            else
                                newCircle.pointArray[1] = (PointF)mousePoint;
                        }
                        if (clickCount == 2)
                        {
                            if (newCircle.pointArray.Count == 2)
                                newCircle.setNextPoint(mousePoint);
                            else
                                newCircle.pointArray[2] = (PointF)mousePoint;
                        }

                        drawArea.Refresh();
                        drawArea.GraphicsList.Dirty = true;
                    }
                }
            }
        }
        /// <summary>
        /// Work happens on mouse-down and mouse-move, so these handlers do nothing.
        /// </summary>
        public static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e) { }
        public static void OnMouseClick(ISurfaceBox surfacebox, MouseEventArgs e) { }

        public static void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, MouseEventArgs e) { }

        public static void OnDelKeyDown(ISurfaceBox surfacebox, MouseEventArgs e) { }
        public static void OnDel2KeyDown(ISurfaceBox surfacebox, MouseEventArgs e) { }

        /// <summary>
        /// Drops any circle in progress and zeroes the count; hides the base member of the same
        /// name.
        /// </summary>
        public static new void beginWithNewObject()
        {
            newCircle = null;
            clickCount = 0;
        }
    }
}
