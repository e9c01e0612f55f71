/*
 * Builds a multi-point parallel-line measurement on an ISurfaceBox from left clicks; its first
 * segment keeps the starting point's Y. Two static fields hold the object in progress and the
 * count of left presses. OnMouseDown creates the object with six empty RectangleF entries and
 * repaints after every left press. OnMouseMove keeps the point at index clickCount on the cursor,
 * and OnMouseUp appends six more entries on every release. A double-click or a press of another
 * button ends the object, removing an entry of its drawToolType from GraphicsList when too few
 * presses came before.
 */
using System;

namespace PaintDotNet.Annotation.Measure
{
    public class ToolMeasureVMulParallelLine : ToolMeasureObject
    {
        /// <summary>
        /// Object in progress; null between objects.
        /// </summary>
        static MeasureVMulParallelLine newPLine = null;
        /// <summary>
        /// Left presses since the object began, including the first press of a double-click.
        /// </summary>
        static int clickCount = 0;
        public static new void OnMouseDown(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left && e.Clicks != 2)
            {
                clickCount++;
                System.Drawing.Point eventPoint = GetEventPointInArea(drawArea, e.Location);
                if (newPLine == null)
                {
                    newPLine = new MeasureVMulParallelLine(drawArea, eventPoint.X, eventPoint.Y, true);
                    newPLine.ISurfaceBox = drawArea;
                    AddNewObject(drawArea, newPLine);

                    // Six empty rectangles on creation; the release of this press adds six more.
                    for (int i = 0; i < 6; i++)
                        newPLine.RectangleFList.Add(new System.Drawing.RectangleF());
                }
                // Repaints on every left press, not only the creating one.
                drawArea.Refresh();
            }
            else if ((e.Clicks == 1 && clickCount == 1) || (e.Clicks == 2 && clickCount < 3))
            {
                // Removal case: a non-left single press after exactly one left press, or the
                // second press of a double-click with clickCount below 3. Example: click, then
                // double-click reaches only 2, so the entry is removed.
                if (newPLine != null)
                {
                    for (int i = 0; i < drawArea.GraphicsList.Count; i++)
                    {
                        if (drawArea.GraphicsList[i].drawToolType == newPLine.drawToolType)
                        {
                            drawArea.GraphicsList.RemoveAt(i);
                            break;
                        }
                    }
                }
                if (newPLine != null)
                    newPLine.pointChange = false;
                clickCount = 0;
                newPLine = null;
                ToolObject.OnMouseUpTwo(drawArea, e);

                if (drawArea.ContinuousDrawingMeasure() == false)
                    drawArea.ActiveTool = Enum.DrawToolType.Pointer;
            }
            else
            {
                // This ending keeps the object: a non-left press after two or more left presses,
                // or a double-click after at least two earlier single presses.
                if (newPLine != null)
                    newPLine.pointChange = false;
                clickCount = 0;
                newPLine = null;
                ToolObject.OnMouseUpTwo(drawArea, e);

                if (drawArea.ContinuousDrawingMeasure() == false)
                    drawArea.ActiveTool = Enum.DrawToolType.Pointer;
            }
        }

        public static new void OnMouseMove(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e)
        {
            System.Drawing.Point eventPoint = GetEventPointInArea(drawArea, e.Location);
            if (newPLine != null)
            {
                if (drawArea.GraphicsList[0] != null)
                {
                    // First segment: the second point takes the cursor's X and the first point's
                    // Y. Example: a start at (15, 30) and a cursor at (60, 90) give (60, 30).
                    if (clickCount == 1)
                    {
                        if (newPLine.pointArray.Count == 1)
                            newPLine.setNextPoint(new System.Drawing.PointF(eventPoint.X, newPLine.pointArray[0].Y));
                        else
                            newPLine.pointArray[1] = new System.Drawing.PointF(eventPoint.X, newPLine.pointArray[0].Y);
                    }
                    // Example: clickCount 2 with Count 2 appends the cursor as index 2; if press 2
                    // came with no move, Count is 1, so index 0 is copied first.
                    if (clickCount > 1)
                    {
                        // A click with no move since the one before repeats the last point.
                        while (newPLine.pointArray.Count < clickCount)
                            newPLine.pointArray.Add(newPLine.pointArray[newPLine.pointArray.Count - 1]);
                        if (newPLine.pointArray.Count == clickCount)
                            newPLine.setNextPoint(eventPoint);
                        else
                            newPLine.pointArray[clickCount] = eventPoint;
                    }

                    drawArea.Refresh();
                    drawArea.GraphicsList.Dirty = true;
                }
            }
        }

        public static new void OnMouseUp(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e)
        {
            // Each release appends six more rectangles while an object is in progress, so the list
            // grows by six per press.
            if (newPLine != null)
            {
                for (int i = 0; i < 6; i++)
                    newPLine.RectangleFList.Add(new System.Drawing.RectangleF());
            }
        }

        public static new void OnMouseClick(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e)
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
        /// Forgets the object in progress and restarts the count; GraphicsList is left as it is.
        /// </summary>
        public static new void beginWithNewObject()
        {
            newPLine = null;
            clickCount = 0;
        }
    }
}
