/*
 * Builds a MeasureMulLine from left presses with no fixed count, keeping the shape and the press
 * count in static fields. The first press creates the shape, adds it to the graphics list and
 * seeds six rectangles in RectangleFList. Each release while building adds six more. Presses only
 * count, and the move handler supplies every point: it pads with copies when presses come without
 * a move and tracks the cursor at index clickCount. An ending press drops the shape only when it
 * has one press and is not a double click. It then clears the flags and state and switches to the
 * pointer tool unless continuous measuring is on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace PaintDotNet.Annotation.Measure
{
    /// <summary>
    /// Open-ended multi-line tool; a right click ends it.
    /// </summary>
    public class ToolMeasureMulLine : ToolMeasureObject
    {
        private static MeasureMulLine newMulLine = null;
        private static int clickCount = 0;
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            // The second press of a double click has Clicks == 2 and goes to the ending branch.
            if (e.Button == MouseButtons.Left && e.Clicks != 2)
            {
                // clickCount has no cap, so points keep coming until an ending press.
                clickCount++;
                Point p = Tool.GetEventPointInArea(drawArea, e.Location);
                if (newMulLine == null)
                {
                    newMulLine = new MeasureMulLine(drawArea, p.X, p.Y, true);
                    newMulLine.ISurfaceBox = drawArea;
                    ToolObject.AddNewObject(drawArea, newMulLine);
                    // Six empty rectangles are seeded only when the shape is first created;
                    // OnMouseUp adds the rest.
                    for (int ii = 0; ii < 6; ii++)
                    {
                        newMulLine.RectangleFList.Add(new RectangleF());
                    }
                }
                // The press position enters the shape only at creation; later points are written
                // by OnMouseMove.
                drawArea.Refresh();
            }

            else
            {
                if (newMulLine != null)
                {
                    // The test is on e.Clicks != 2, so a single non-left click with only one point
                    // placed drops the shape.
                    if (e.Clicks != 2 && clickCount < 2 && newMulLine != null)
                    {
                            // Removal matches by tool type, so the first entry of that type in
                            // list order is removed.
                            for (int i = 0; i < (drawArea.GraphicsList.Count); i++)
                            {
                                if (drawArea.GraphicsList[i].drawToolType == newMulLine.drawToolType)
                                {
                                    drawArea.GraphicsList.RemoveAt(i);
                                    break;
                                }
                            }
                        
                    }
                }
                // Both change flags are cleared whether the shape was kept or dropped.
                if (newMulLine != null)
                {
                    newMulLine.pointChange = false;
                    newMulLine.mouseUpPointChange = false;
                }
                // The reset happens for any ending press, even with no shape in progress.
                clickCount = 0;
                newMulLine = null;
                // The tool switch happens before OnMouseUpTwo here, unlike most sibling tools.
                if (!drawArea.ContinuousDrawingMeasure())
                    drawArea.ActiveTool = PaintDotNet.Annotation.Enum.DrawToolType.Pointer;
                ToolObject.OnMouseUpTwo(drawArea, e);
            }
        }
        /// <summary>
        /// Handles every move once a shape exists, with no button check.
        /// </summary>
        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {

            Point p = Tool.GetEventPointInArea(drawArea, e.Location);
            if (newMulLine != null)
            {
                // Indexing entry 0 needs a non-empty list; only that entry is tested for null.
                if (drawArea.GraphicsList[0] != null)
                {
                    if (clickCount == 1)
                    {
                        if (newMulLine.pointArray.Count == 1)
                            newMulLine.setNextPoint(p);
                        else
                            newMulLine.pointArray[1] = p;
                    }
                    // From the second click on, handle clickCount+1 also follows the cursor. The
                    // first segment updates only the point.
                    if (clickCount > 1)
                    {
                        // A click with no move since the one before repeats the last point.
                        while (newMulLine.pointArray.Count < clickCount)
                            newMulLine.pointArray.Add(newMulLine.pointArray[newMulLine.pointArray.Count - 1]);
                        // Example: after press 3 with moves in between, Count is 3, so the first
                        // move appends pointArray[3] and later moves overwrite it until press 4.
                        if (newMulLine.pointArray.Count == clickCount)
                            newMulLine.setNextPoint(p);
                        else
                            newMulLine.pointArray[clickCount] = p;
                        // After press 2 the live point is pointArray[2] and handle 3 follows it.
                        newMulLine.MoveHandleTo(p, clickCount + 1);
                    }
                    drawArea.Refresh();
                    drawArea.GraphicsList.Dirty = true;
                }
            }
        }
        /// <summary>
        /// Six rectangles are added per release during construction.
        /// </summary>
        public static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (newMulLine != null)
            {
                // One press and release after creation gives 6 + 6 = 12 rectangles. The press that
                // ends the shape clears newMulLine, so its release adds nothing.
                for (int ii = 0; ii < 6; ii++)
                {
                    newMulLine.RectangleFList.Add(new RectangleF());
                }
            }
        }

        /// <summary>
        /// Clicks, double clicks and delete keys are not handled by this tool.
        /// </summary>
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
        /// Resets construction state only.
        /// </summary>
        public static void beginWithNewObject()
        {
            // Flags on the shape stay as they are, and OnMouseUpTwo is not called.
            newMulLine = null;
            clickCount = 0;
        }
    }
}
