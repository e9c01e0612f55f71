/*
 * Builds a three-point parallel-line measurement on an ISurfaceBox: the third left press completes
 * the object. Two static fields hold the object in progress and the count of left presses.
 * OnMouseDown creates the object on the first press and counts the later ones without adding
 * points. OnMouseMove places the following point at the cursor, filling in any point a motionless
 * press left out. A double-click or a press of another button before completion ends the object,
 * removing an entry of its drawToolType from GraphicsList when too few presses came before.
 */
using System;

namespace PaintDotNet.Annotation.Measure
{
    public class ToolMeasureParallelLine : ToolMeasureObject
    {
        /// <summary>
        /// Object in progress; null between objects.
        /// </summary>
        static MeasureParallelLine newPLine = null;
        /// <summary>
        /// Left presses since the object began; it goes back to 0 at the third press.
        /// </summary>
        static int clickCount = 0;
        public static new void OnMouseDown(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left && e.Clicks != 2)
            {
                clickCount++;
                System.Drawing.Point eventPoint = GetEventPointInArea(drawArea, e.Location);
                // Only the first press creates the object; presses 2 and 3 add no point here.
                if (newPLine == null)
                {
                    newPLine = new MeasureParallelLine(drawArea, eventPoint.X, eventPoint.Y, true);
                    newPLine.ISurfaceBox = drawArea;
                    AddNewObject(drawArea, newPLine);
                }
                drawArea.Refresh();
                // The third press completes the object; its position is not added, so the last
                // point is the cursor position from the last move.
                if (clickCount == 3)
                {
                    newPLine.pointChange = false;
                    clickCount = 0;
                    newPLine = null;
                    ToolObject.OnMouseUpTwo(drawArea, e);

                    if (drawArea.ContinuousDrawingMeasure() == false)
                        drawArea.ActiveTool = Enum.DrawToolType.Pointer;
                }
            }
            else if ((e.Clicks == 1 && clickCount == 1) || (e.Clicks == 2 && clickCount < 3))
            {
                // Removal case: a non-left single press after exactly one left press, or the
                // second press of a double-click with clickCount below 3. Example: click, then
                // double-click gives clickCount 2 at the Clicks 2 press, so the entry is removed.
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
                // This ending keeps the object: a non-left press after two left presses, or any
                // such press with no object in progress.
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
                // Moves after completion, or with no object, change nothing.
                if (clickCount < 3)
                {
                    if (drawArea.GraphicsList[0] != null)
                    {
                        // Example: start (10, 20), move to (50, 20): pointArray becomes
                        // [(10,20),(50,20)], and later moves overwrite index 1.
                        if (clickCount == 1)
                        {
                            if (newPLine.pointArray.Count == 1)
                                newPLine.setNextPoint(eventPoint);
                            else
                                newPLine.pointArray[1] = eventPoint;
                        }
                        if (clickCount == 2)
                        {
                            // Two clicks in one spot with no move between them leave a single
                            // point; the second click takes the same position.
                            if (newPLine.pointArray.Count == 1)
                                newPLine.setNextPoint(newPLine.pointArray[0]);
                            // The padding above is a separate if, so a padded Count of 2 still
                            // gets the cursor appended as index 2 in the same move.
                            if (newPLine.pointArray.Count == 2)
                                newPLine.setNextPoint(eventPoint);
                            else
                                newPLine.pointArray[2] = eventPoint;
                        }

                        drawArea.Refresh();
                        drawArea.GraphicsList.Dirty = true;
                    }
                }
            }
        }

        /// <summary>
        /// These empty bodies hide the base's static members with new, so calls made through this
        /// class do nothing for these events.
        /// </summary>
        public static new void OnMouseUp(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e)
        {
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
