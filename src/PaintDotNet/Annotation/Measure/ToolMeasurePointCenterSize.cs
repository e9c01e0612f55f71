/*
 * Builds a four-point measurement from four left clicks, keeping the shape in progress and the
 * click count in static fields shared by the handlers. The first click creates the shape.
 * OnMouseMove keeps the point at index clickCount under the cursor, and each click moves the count
 * on and so fixes that point. A click made without a move since the last click appends its own
 * location, so the points keep up with the clicks. The fourth click, a double click or a click of
 * another button ends the shape and returns to the pointer tool unless continuous measuring is on.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PaintDotNet.Annotation.Measure
{
    public class ToolMeasurePointCenterSize : ToolMeasureObject
    {
        /// <summary>
        /// Shape in progress, or null between shapes.
        /// </summary>
        private static MeasurePointCenterSize measurePointCenterSize;
        /// <summary>
        /// Left clicks on the current shape, from 1 to 3 while it is in progress.
        /// </summary>
        private static int clickCount = 0;
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left && !(e.Clicks == 2))
            {
                clickCount++;
                // Only the first click creates the shape; later clicks add to the same one.
                if (clickCount == 1)
                {
                    Point tempPoint = Tool.GetEventPointInArea(drawArea, e.Location);
                    if (measurePointCenterSize == null)
                    {
                        measurePointCenterSize = new MeasurePointCenterSize(drawArea, tempPoint.X, tempPoint.Y, true);
                        measurePointCenterSize.ISurfaceBox = drawArea;
                        AddNewObject(drawArea, measurePointCenterSize);
                    }
                }
                // Example: click at A, then click at B without moving. pointArray holds only A,
                // Count 1 < 2, so B is appended. Had the mouse moved, the move would already have
                // added index 1, and nothing is appended.
                if (clickCount > 1 && measurePointCenterSize != null && measurePointCenterSize.pointArray.Count < clickCount)
                    measurePointCenterSize.setNextPoint(Tool.GetEventPointInArea(drawArea, e.Location));
                // The fourth click completes the shape and clears the state for the next one.
                if (clickCount == 4)
                {
                    measurePointCenterSize.pointChange = false;
                    clickCount = 0;
                    measurePointCenterSize = null;
                    OnMouseUpTwo(drawArea, e);
                    if (!drawArea.ContinuousDrawingMeasure())
                        drawArea.ActiveTool = Annotation.Enum.DrawToolType.Pointer;
                }
            }
            else
            {
                if (measurePointCenterSize != null)
                {
                    // Another button after one or two clicks removes the first list entry of this
                    // tool type. Since the count is 1 to 3 while a shape exists, a double click
                    // removes it at any stage. Another button after three clicks keeps the shape
                    // with the points it has.
                    if ((e.Clicks == 1 && clickCount < 3 && clickCount > 0) ||
                        (e.Clicks == 2 && clickCount < 4))
                    {
                        for (int i = 0; i < drawArea.GraphicsList.Count; i++)
                        {
                            if (drawArea.GraphicsList[i].drawToolType == measurePointCenterSize.drawToolType)
                            {
                                drawArea.GraphicsList.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }

                if (measurePointCenterSize != null)
                    measurePointCenterSize.pointChange = false;
                clickCount = 0;
                measurePointCenterSize = null;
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

            if (measurePointCenterSize != null)
            {
                // Index clickCount follows the cursor: index 1 after one click, 2 after two, 3
                // after three.
                if (clickCount < 4)
                {
                    if (drawArea.GraphicsList[0] != null)
                    {
                        // Each branch appends the trailing point on the first move after a click
                        // and overwrites it on later moves.
                        if (clickCount == 1)
                        {
                            if (measurePointCenterSize.pointArray.Count == 1)
                                measurePointCenterSize.setNextPoint(mousePoint);
                            else
                                measurePointCenterSize.pointArray[1] = (PointF)mousePoint;
                        }
                        if (clickCount == 2)
                        {
                            if (measurePointCenterSize.pointArray.Count == 2)
                                measurePointCenterSize.setNextPoint(mousePoint);
                            else
                                measurePointCenterSize.pointArray[2] = (PointF)mousePoint;
                        }
                        if (clickCount == 3)
                        {
                            if (measurePointCenterSize.pointArray.Count == 3)
                                measurePointCenterSize.setNextPoint(mousePoint);
                            else
                                measurePointCenterSize.pointArray[3] = (PointF)mousePoint;
                        }
                        drawArea.Refresh();
                        drawArea.GraphicsList.Dirty = true;
                    }
                }
            }
        }
        /// <summary>
        /// Points are placed on mouse-down and mouse-move, so these handlers take no action.
        /// </summary>
        public static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e) { }
        public static void OnMouseClick(ISurfaceBox drawArea, MouseEventArgs e) { }

        public static void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, MouseEventArgs e) { }

        public static void OnDelKeyDown(ISurfaceBox surfacebox, MouseEventArgs e) { }
        public static void OnDel2KeyDown(ISurfaceBox surfacebox, MouseEventArgs e) { }

        /// <summary>
        /// Drops any shape in progress and zeroes the count so the next click starts a new shape.
        /// </summary>
        public static void beginWithNewObject()
        {
            measurePointCenterSize = null;
            clickCount = 0;
        }
    }
}
