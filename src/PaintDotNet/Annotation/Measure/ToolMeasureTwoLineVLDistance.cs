/*
 * Builds a MeasureTwoLineVLDistance from four left presses, with the shape under construction and
 * the press count kept in static fields. The first press creates the shape and adds it to the
 * graphics list. Between presses the move handler keeps a live point at index clickCount on the
 * cursor, and a press appends its own position only when no move supplied one. During the third
 * segment the cursor also drags handle 4. The fourth press, or an ending right or double click,
 * clears the state, calls OnMouseUpTwo and returns to the pointer tool unless continuous measuring
 * is on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Annotation.Measure
{
    /// <summary>
    /// Tool that builds a MeasureTwoLineVLDistance from four left clicks.
    /// </summary>
    public class ToolMeasureTwoLineVLDistance : ToolMeasureObject
    {
        private static MeasureTwoLineVLDistance newPLine = null;
        private static int clickCount = 0;
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            // The second press of a double click has Clicks == 2 and takes the ending branch
            // instead of adding a point.
            if (e.Button == MouseButtons.Left && e.Clicks != 2)
            {
                clickCount++;
                Point p = Tool.GetEventPointInArea(drawArea, e.Location);
                // If a move came after the previous press, Count already equals clickCount and the
                // press adds nothing. For example, press 3 after moves finds Count 3 and keeps the
                // moved point. With no move, Count is below clickCount and the press position is
                // appended.
                if (newPLine == null)
                {
                    newPLine = new MeasureTwoLineVLDistance(drawArea, p.X, p.Y, true);
                    newPLine.ISurfaceBox = drawArea;
                    ToolObject.AddNewObject(drawArea, newPLine);
                }
                else if (newPLine.pointArray.Count < clickCount)
                    newPLine.setNextPoint(p);
                // The repaint shows the newly fixed point before the fourth-press check.
                drawArea.Refresh();

                // The fourth click completes the shape and resets the tool's state.
                if (clickCount == 4)
                {
                    // The flag must be cleared before the static reference is dropped, since
                    // nothing here can reach the shape afterwards.
                    newPLine.pointChange = false;
                    clickCount = 0;
                    newPLine = null;
                    // OnMouseUpTwo runs on the finishing press because OnMouseUp in this class is
                    // empty.
                    ToolObject.OnMouseUpTwo(drawArea, e);
                    if (!drawArea.ContinuousDrawingMeasure())
                        drawArea.ActiveTool = PaintDotNet.Annotation.Enum.DrawToolType.Pointer;

                }
            }
            else
            {
                // A single right press after three presses fails the first test, so the shape is
                // kept.
                if (newPLine != null)
                {
                    // The shape is discarded when a single click ends it after one or two points,
                    // or a double click ends it before the fourth point.
                    if ((e.Clicks == 1 && clickCount < 3 && clickCount > 0) || (e.Clicks == 2 && clickCount < 4))
                    {
                            // The match is by tool type, not reference, so the first entry of that
                            // type in list order is removed.
                            for (int i = 0; i < (drawArea.GraphicsList.Count); i++)
                            {
                                if (drawArea.GraphicsList[i].drawToolType == newPLine.drawToolType)
                                {
                                    drawArea.GraphicsList.RemoveAt(i);
                                    break;
                                }
                            }
                        
                    }
                }
                // The flag is cleared on every ending path, kept or removed.
                if (newPLine != null)
                    newPLine.pointChange = false;
                // The reset runs for any non-left or double press, even when nothing is under
                // construction.
                clickCount = 0;
                newPLine = null;
                ToolObject.OnMouseUpTwo(drawArea, e);
                if (!drawArea.ContinuousDrawingMeasure())
                {
                    drawArea.ActiveTool = PaintDotNet.Annotation.Enum.DrawToolType.Pointer;
                }
            }
        }

        /// <summary>
        /// Runs for every move once a shape exists, with no button check.
        /// </summary>
        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {

            Point p = Tool.GetEventPointInArea(drawArea, e.Location);
            if (newPLine != null)
            {
                if (clickCount < 4)
                {
                    // Indexing entry 0 needs a non-empty list; the check tests only that entry for
                    // null.
                    if (drawArea.GraphicsList[0] != null)
                    {
                        if (clickCount == 1)
                        {
                            if (newPLine.pointArray.Count == 1)
                                newPLine.setNextPoint(p);
                            else
                                newPLine.pointArray[1] = p;
                        }
                        // Example: after press 2 with a move, Count is 2 on the next move, so
                        // pointArray[2] is appended, and later moves overwrite it until press 3.
                        if (clickCount > 1)
                        {
                            if (newPLine.pointArray.Count == clickCount)
                                newPLine.setNextPoint(p);
                            else
                                newPLine.pointArray[clickCount] = p;
                            // During the last segment the cursor also drives handle 4, in addition
                            // to pointArray[3].
                            if (clickCount == 3)
                                newPLine.MoveHandleTo(p, clickCount + 1);
                        }
                        drawArea.Refresh();
                        drawArea.GraphicsList.Dirty = true;
                    }
                }
            }
        }
        /// <summary>
        /// All steps happen on presses, so releases are ignored.
        /// </summary>
        public static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }

        public static void OnMouseClick(ISurfaceBox drawArea, MouseEventArgs e)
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
        /// Clears construction state so the next click starts a new shape.
        /// </summary>
        public static void beginWithNewObject()
        {
            // The shape's flags are left unchanged, and OnMouseUpTwo is not called.
            newPLine = null;
            clickCount = 0;
        }
    }
}
