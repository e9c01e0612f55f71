/*
 * Builds a four-point angle mark from left clicks on a surface, keeping one shape in progress in
 * static fields shared by every surface. OnMouseDown creates the shape on the first click, fixes a
 * point on each later click and completes the shape on the fourth. Between clicks, OnMouseMove
 * keeps a trailing point at the cursor, so the next click finds its position already in the list.
 * Any other press ends the shape early and may delete it. After any ending, the tool goes back to
 * Pointer unless ContinuousDrawingMeasure returns true.
 */
using System;

namespace PaintDotNet.Annotation.Measure
{
    /// <summary>
    /// Tool that draws a four-point angle mark; the fourth click completes it.
    /// </summary>
    public class ToolMeasureFourPointAngle : ToolMeasureObject
    {
        /// <summary>
        /// Angle being drawn; null between shapes.
        /// </summary>
        static MeasureFourPointAngle newFourPointAngle = null;
        /// <summary>
        /// Left clicks taken, from 0 to 4; reset to zero when the shape ends.
        /// </summary>
        static int clickCount = 0;
        public static new void OnMouseDown(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e)
        {
            // A double-click never adds a point; it ends the shape in the else branch.
            if (e.Button == System.Windows.Forms.MouseButtons.Left && e.Clicks != 2)
            {
                // Counted before the shape is created, so clickCount equals the number of fixed
                // points, 1 after the first click.
                clickCount++;
                System.Drawing.Point eventPoint = GetEventPointInArea(drawArea, e.Location);
                // Points usually come from OnMouseMove. The else-if appends the click point only
                // when no move came since the last click: two clicks at one spot give Count 1 <
                // clickCount 2, so the point is added.
                if (newFourPointAngle == null)
                {
                    newFourPointAngle = new MeasureFourPointAngle(drawArea, eventPoint.X, eventPoint.Y, true);
                    newFourPointAngle.ISurfaceBox = drawArea;
                    AddNewObject(drawArea, newFourPointAngle);
                }
                else if (newFourPointAngle.pointArray.Count < clickCount)
                    newFourPointAngle.setNextPoint(eventPoint);
                drawArea.Refresh();
                // The fourth click completes the angle, which stays on the surface.
                if (clickCount == 4)
                {
                    // The fourth point already sits in the list from the last move, or from the
                    // else-if above.
                    newFourPointAngle.pointChange = false;
                    clickCount = 0;
                    newFourPointAngle = null;
                    ToolObject.OnMouseUpTwo(drawArea, e);

                    if (drawArea.ContinuousDrawingMeasure() == false)
                        drawArea.ActiveTool = Enum.DrawToolType.Pointer;

                }
            }
            else
            {
                // Deletes the shape on a non-double press after one or two clicks, or on a
                // double-click with fewer than four. A non-double press after three clicks keeps
                // the shape with its trailing cursor point.
                if (newFourPointAngle != null)
                {
                    //這裡要檢查目前的線段是否為孤立點,是的話刪除物件
                    if ((e.Clicks == 1 && clickCount < 3 && clickCount > 0) || (e.Clicks == 2 && clickCount < 4))
                    {
                        for (int i = 0; i < drawArea.GraphicsList.Count; i++)
                        {
                            // Removes the first object of this tool type, which assumes it is the
                            // one in progress.
                            if (drawArea.GraphicsList[i].drawToolType == newFourPointAngle.drawToolType)
                            {
                                drawArea.GraphicsList.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }
                // Runs whether or not the shape was removed, so every ending clears the static
                // state.
                if (newFourPointAngle != null)
                    newFourPointAngle.pointChange = false;
                clickCount = 0;
                newFourPointAngle = null;
                ToolObject.OnMouseUpTwo(drawArea, e);

                if (drawArea.ContinuousDrawingMeasure() == false)
                    drawArea.ActiveTool = Enum.DrawToolType.Pointer;
            }
        }

        /// <summary>
        /// Writes the cursor into index clickCount. It appends when Count equals clickCount and
        /// overwrites otherwise, so the list holds clickCount + 1 points while drawing.
        /// </summary>
        public static new void OnMouseMove(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e)
        {
            System.Drawing.Point eventPoint = GetEventPointInArea(drawArea, e.Location);
            if (newFourPointAngle != null)
            {
                // After the fourth click nothing follows the cursor.
                if (clickCount < 4)
                {
                    if (drawArea.GraphicsList[0] != null)
                    {
                        // Trace: click 1 gives [p0]; a move appends p1; click 2 fixes p1 (Count 2
                        // is not < 2); the next move appends p2.
                        if (clickCount == 1)
                        {
                            if (newFourPointAngle.pointArray.Count == 1)
                                newFourPointAngle.setNextPoint(eventPoint);
                            else
                                newFourPointAngle.pointArray[1] = eventPoint;
                        }
                        if (clickCount == 2)
                        {
                            if (newFourPointAngle.pointArray.Count == 2)
                                newFourPointAngle.setNextPoint(eventPoint);
                            else
                                newFourPointAngle.pointArray[2] = eventPoint;
                        }
                        // Three clicks: the fourth point is appended once, then moved in place.
                        if (clickCount > 2)
                        {
                            if (newFourPointAngle.pointArray.Count == clickCount)
                                newFourPointAngle.setNextPoint(eventPoint);
                            else
                                newFourPointAngle.pointArray[clickCount] = eventPoint;
                        }

                        drawArea.Refresh();
                        drawArea.GraphicsList.Dirty = true;
                    }
                }
            }
        }

        public static new void OnMouseUp(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e)
        {
        }

        public static new void OnMouseClick(ISurfaceBox surfacebox, System.Windows.Forms.MouseEventArgs e)
        {
        }

        public static new void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, System.Windows.Forms.MouseEventArgs e)
        {
        }

        public static new void OnDelKeyDown(ISurfaceBox surfacebox, System.Windows.Forms.MouseEventArgs e)
        {
        }

        public static new void OnDel2KeyDown(ISurfaceBox surfacebox, System.Windows.Forms.MouseEventArgs e)
        {
        }

        /// <summary>
        /// Drops the reference and count without touching GraphicsList, so a partly drawn angle
        /// stays on the surface.
        /// </summary>
        public static new void beginWithNewObject()
        {
            newFourPointAngle = null;
            clickCount = 0;
        }
    }
}
