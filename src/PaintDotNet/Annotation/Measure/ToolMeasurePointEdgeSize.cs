/*
 * Places a four-point edge-size measurement from four left clicks, keeping the shape in progress
 * and the click count in static fields used by the handlers. The first click creates and adds the
 * shape, and mouse moves keep the point at index clickCount under the cursor. Each later click
 * moves the count on, which fixes that point, or appends the click location if no move has
 * supplied it. The fourth click finishes the shape. A double click or another button ends it
 * early, and the tool reverts to the pointer unless continuous measuring is on.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PaintDotNet.Annotation.Measure
{
    public class ToolMeasurePointEdgeSize : ToolMeasureObject
    {
        /// <summary>
        /// Shape being built; null between shapes.
        /// </summary>
        private static MeasurePointEdgeSize measurePointEdgeSize;
        /// <summary>
        /// Clicks so far on the current shape; it picks the index that trails the cursor.
        /// </summary>
        private static int clickCount = 0;
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left && !(e.Clicks == 2))
            {
                clickCount++;
                // A new shape is created on the first click only.
                if (clickCount == 1)
                {
                    Point tempPoint = Tool.GetEventPointInArea(drawArea, e.Location);
                    if (measurePointEdgeSize == null)
                    {
                        measurePointEdgeSize = new MeasurePointEdgeSize(drawArea, tempPoint.X, tempPoint.Y, true);
                        measurePointEdgeSize.ISurfaceBox = drawArea;
                        AddNewObject(drawArea, measurePointEdgeSize);
                    }
                }
                // Appends only when the point count lags the click count, e.g. three clicks with
                // no move after the second: Count 2 < 3, so the third click location is appended.
                if (clickCount > 1 && measurePointEdgeSize != null && measurePointEdgeSize.pointArray.Count < clickCount)
                    measurePointEdgeSize.setNextPoint(Tool.GetEventPointInArea(drawArea, e.Location));
                // After the fourth click the shape is complete, and the static state is cleared.
                if (clickCount == 4)
                {
                    measurePointEdgeSize.pointChange = false;
                    clickCount = 0;
                    measurePointEdgeSize = null;
                    OnMouseUpTwo(drawArea, e);
                    if (!drawArea.ContinuousDrawingMeasure())
                        drawArea.ActiveTool = Annotation.Enum.DrawToolType.Pointer;
                }
            }
            else
            {
                if (measurePointEdgeSize != null)
                {
                    // Removes the first list entry of this tool type after a single click of
                    // another button with one or two clicks made, or after any double click, since
                    // the count is below 4 while a shape exists. Another button after three clicks
                    // keeps the shape.
                    if ((e.Clicks == 1 && clickCount < 3 && clickCount > 0) ||
                        (e.Clicks == 2 && clickCount < 4))
                    {
                        for (int i = 0; i < drawArea.GraphicsList.Count; i++)
                        {
                            if (drawArea.GraphicsList[i].drawToolType == measurePointEdgeSize.drawToolType)
                            {
                                drawArea.GraphicsList.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }

                if (measurePointEdgeSize != null)
                    measurePointEdgeSize.pointChange = false;
                clickCount = 0;
                measurePointEdgeSize = null;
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

            if (measurePointEdgeSize != null)
            {
                // While a shape exists the count is 1 to 3, and that count is the index set to the
                // cursor.
                if (clickCount < 4)
                {
                    if (drawArea.GraphicsList[0] != null)
                    {
                        // The first move after a click appends the trailing point; later moves
                        // overwrite it.
                        if (clickCount == 1)
                        {
                            if (measurePointEdgeSize.pointArray.Count == 1)
                                measurePointEdgeSize.setNextPoint(mousePoint);
                            else
                                measurePointEdgeSize.pointArray[1] = (PointF)mousePoint;
                        }
                        if (clickCount == 2)
                        {
                            if (measurePointEdgeSize.pointArray.Count == 2)
                                measurePointEdgeSize.setNextPoint(mousePoint);
                            else
                                measurePointEdgeSize.pointArray[2] = (PointF)mousePoint;
                        }
                        if (clickCount == 3)
                        {
                            if (measurePointEdgeSize.pointArray.Count == 3)
                                measurePointEdgeSize.setNextPoint(mousePoint);
                            else
                                measurePointEdgeSize.pointArray[3] = (PointF)mousePoint;
                        }
                        
                        drawArea.Refresh();
                        drawArea.GraphicsList.Dirty = true;
                    }
                }
            }
        }
        /// <summary>
        /// Mouse-down and mouse-move do the work, so these handlers are empty.
        /// </summary>
        public static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e) { }
        public static void OnMouseClick(ISurfaceBox drawArea, MouseEventArgs e) { }

        public static void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, MouseEventArgs e) { }
        
        public static void OnDelKeyDown(ISurfaceBox surfacebox, MouseEventArgs e) { }
        public static void OnDel2KeyDown(ISurfaceBox surfacebox, MouseEventArgs e) { }

        /// <summary>
        /// Clears the shape in progress and the count; hides the base member of the same name.
        /// </summary>
        public static new void beginWithNewObject()
        {
            measurePointEdgeSize = null;
            clickCount = 0;
        }
    }
}
