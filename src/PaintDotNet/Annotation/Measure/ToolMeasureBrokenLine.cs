/*
 * Builds a multi-segment measuring line from successive left clicks, keeping the line in progress
 * and a click count in static fields that every handler shares. The first left click creates the
 * line and adds it to the surface. OnMouseMove keeps the point at index clickCount under the
 * cursor, so each later click fixes that point by moving the count on. A double click or a click
 * of another button ends the line, clears the state and returns to the pointer tool unless
 * continuous measuring is on.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PaintDotNet.Annotation.Measure
{
    public class ToolMeasureBrokenLine : ToolObject
    {
        /// <summary>
        /// Line being drawn, or null between lines; static so every handler call sees the same one.
        /// </summary>
        private static MeasureBrokenLine newBrokenLine;
        /// <summary>
        /// Left clicks made on the current line; it selects which pointArray index follows the
        /// cursor.
        /// </summary>
        private static int clickCount = 0;
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            // The second press of a double click has Clicks == 2 and comes here to finish, even
            // though its first press went through the left-click branch.
            if (e.Button == System.Windows.Forms.MouseButtons.Left && !(e.Clicks == 2))
            {
                clickCount++;
                Point tempPoint = Tool.GetEventPointInArea(drawArea, e.Location);
                if (newBrokenLine == null)
                {
                    newBrokenLine = new MeasureBrokenLine(drawArea, tempPoint.X, tempPoint.Y, true);
                    newBrokenLine.ISurfaceBox = drawArea;
                    AddNewObject(drawArea, newBrokenLine);
                }
                drawArea.Refresh();
            }
            else
            {
                if (newBrokenLine != null)
                {
                    // A double click whose first press made the only point so far removes the
                    // first list entry of this tool type. A later double click, or a click of
                    // another button, keeps the line.
                    if (e.Clicks == 2 && clickCount == 1)
                    {
                        for (int i = 0; i < drawArea.GraphicsList.Count; i++)
                        {
                            if (drawArea.GraphicsList[i].drawToolType == newBrokenLine.drawToolType)
                            {
                                drawArea.GraphicsList.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }

                if (newBrokenLine != null)
                    newBrokenLine.pointChange = false;
                clickCount = 0;
                // With the fields cleared, the next left click starts a new line.
                newBrokenLine = null;
                OnMouseUpTwo(drawArea, e);
                if (!drawArea.ContinuousDrawingMeasure())
                    drawArea.ActiveTool = Annotation.Enum.DrawToolType.Pointer;
            }
        }

        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
            Point mousePoint = Tool.GetEventPointInArea(drawArea, e.Location);

            if (newBrokenLine != null)
            {
                if (drawArea.GraphicsList[0] != null)
                {
                    // After one click, index 1 trails the cursor: the first move appends it and
                    // later moves overwrite it.
                    if (clickCount == 1)
                    {
                        if (newBrokenLine.pointArray.Count == 1)
                            newBrokenLine.setNextPoint(mousePoint);
                        else
                            newBrokenLine.pointArray[1] = (PointF)mousePoint;
                    }
                    if (clickCount > 1)
                    {
                        // A click with no move since the one before repeats the last point.
                        while (newBrokenLine.pointArray.Count < clickCount)
                            newBrokenLine.pointArray.Add(newBrokenLine.pointArray[newBrokenLine.pointArray.Count - 1]);
                        // Index clickCount is the trailing point; e.g. after three clicks, points
                        // 0 to 2 stay fixed and index 3 follows the mouse.
                        if (newBrokenLine.pointArray.Count == clickCount)
                            newBrokenLine.setNextPoint(mousePoint);
                        else
                            newBrokenLine.pointArray[clickCount] = (PointF)mousePoint;
                    }
                    drawArea.Refresh();
                    drawArea.GraphicsList.Dirty = true;
                }
            }
        }
        /// <summary>
        /// Points are placed on mouse-down and mouse-move, so these handlers take no action.
        /// </summary>
        public static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e) { }
        public static void OnMouseClick(ISurfaceBox surfacebox, MouseEventArgs e) { }

        public static void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, MouseEventArgs e) { }

        public static void OnDelKeyDown(ISurfaceBox surfacebox, MouseEventArgs e) { }

        public static void OnDel2KeyDown(ISurfaceBox surfacebox, MouseEventArgs e) { }

        /// <summary>
        /// Drops any line in progress and zeroes the count so the next click starts over; hides the
        /// base member of the same name.
        /// </summary>
        public static new void beginWithNewObject()
        {
            newBrokenLine = null;
            clickCount = 0;
        }
    }
}
