/*
 * Measures an angle from three left clicks, keeping the shape in progress and the click count in
 * static fields shared by the handlers. The first click creates the shape. OnMouseMove keeps the
 * point at index clickCount under the cursor, and each click moves the count on, fixing that
 * point, or appends the click location if no move supplied it. The third click completes the
 * angle. A double click or a click of another button ends it early, and the tool returns to the
 * pointer unless continuous measuring is on.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PaintDotNet.Annotation.Measure
{
    public class ToolMeasureThreePointAngle : ToolMeasureObject
    {
        /// <summary>
        /// Angle in progress, or null between angles.
        /// </summary>
        private static MeasureThreePointAngle newThreePointAngle;
        /// <summary>
        /// Left clicks on the current angle, 1 or 2 while it is in progress.
        /// </summary>
        private static int clickCount = 0;
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left && !(e.Clicks == 2))
            {
                // Every left click counts, including the one that creates the shape.
                clickCount++;
                Point tempPoint = Tool.GetEventPointInArea(drawArea, e.Location);
                // On later clicks a point is appended only if no move has supplied it, e.g. a
                // second click without moving: Count 1 < 2, so the click location is appended.
                if (newThreePointAngle == null)
                {
                    newThreePointAngle = new MeasureThreePointAngle(drawArea, tempPoint.X, tempPoint.Y, true);
                    newThreePointAngle.ISurfaceBox = drawArea;
                    AddNewObject(drawArea, newThreePointAngle);
                }
                else if (newThreePointAngle.pointArray.Count < clickCount)
                    newThreePointAngle.setNextPoint(tempPoint);
                drawArea.Refresh();

                // The third click completes the angle and resets the state for the next one.
                if (clickCount == 3)
                {
                    if (newThreePointAngle != null)
                        newThreePointAngle.pointChange = false;
                    clickCount = 0;
                    newThreePointAngle = null;
                    OnMouseUpTwo(drawArea, e);
                    if (!drawArea.ContinuousDrawingMeasure())
                        drawArea.ActiveTool = Annotation.Enum.DrawToolType.Pointer;
                }
            }
            else
            {
                if (newThreePointAngle != null)
                {
                    // Another button after one click, or a double click at any stage, since the
                    // count is 1 or 2 while a shape exists, removes the first list entry of this
                    // tool type. Another button after two clicks keeps the angle.
                    if ((e.Clicks == 1 && clickCount == 1)||
                        (e.Clicks == 2 && clickCount < 3))
                    {
                        for (int i = 0; i < drawArea.GraphicsList.Count; i++)
                        {
                            if (drawArea.GraphicsList[i].drawToolType == newThreePointAngle.drawToolType)
                            {
                                drawArea.GraphicsList.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }

                if (newThreePointAngle != null)
                    newThreePointAngle.pointChange = false;
                clickCount = 0;
                newThreePointAngle = null;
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

            if (newThreePointAngle != null)
            {
                // Index 1 follows the cursor after one click and index 2 after two; e.g. clicks at
                // P and Q, then a move to R, give the points P, Q, R.
                if (clickCount < 3)
                {
                    if (drawArea.GraphicsList[0] != null)
                    {
                        if (clickCount == 1)
                        {
                            if (newThreePointAngle.pointArray.Count == 1)
                                newThreePointAngle.setNextPoint(mousePoint);
                            else
                                newThreePointAngle.pointArray[1] = (PointF)mousePoint;
                        }
                        if (clickCount == 2)
                        {
                            if (newThreePointAngle.pointArray.Count == 2)
                                newThreePointAngle.setNextPoint(mousePoint);
                            else
                                newThreePointAngle.pointArray[2] = (PointF)mousePoint;
                        }
                        
                        drawArea.Refresh();
                        drawArea.GraphicsList.Dirty = true;
                    }
                }
            }
        }
        /// <summary>
        /// Points come from mouse-down and mouse-move, so these handlers do nothing.
        /// </summary>
        public static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e) { }
        public static void OnMouseClick(ISurfaceBox drawArea, MouseEventArgs e) { }

        public static void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, MouseEventArgs e) { }

        public static void OnDelKeyDown(ISurfaceBox surfacebox, MouseEventArgs e) { }
        public static void OnDel2KeyDown(ISurfaceBox surfacebox, MouseEventArgs e) { }

        /// <summary>
        /// Drops any angle in progress and zeroes the count; hides the base member of the same
        /// name.
        /// </summary>
        public static new void beginWithNewObject()
        {
            newThreePointAngle = null;
            clickCount = 0;
        }
    }
}
