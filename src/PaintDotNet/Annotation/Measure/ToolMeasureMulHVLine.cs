/*
 * Builds a MeasureMulHVLine from any number of left presses, holding the shape and the press count
 * in static fields. The first press creates the shape, adds it to the graphics list and seeds
 * RectangleFList. Presses never add points themselves; every point comes from the move handler.
 * That handler pads for presses made without a move and keeps a live point and handle on the
 * cursor. Each release while building grows RectangleFList again. A right press or double click
 * ends the shape, possibly removing it, clears its flags and the static state, calls OnMouseUpTwo
 * and returns to the pointer tool unless continuous measuring is on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Annotation.Measure
{
    /// <summary>
    /// Open-ended tool for MeasureMulHVLine; a right or double click ends it.
    /// </summary>
    public class ToolMeasureMulHVLine : ToolMeasureObject
    {
        private static MeasureMulHVLine newMulHVLine = null;
        private static int clickCount = 0;
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            // The second press of a double click reports Clicks == 2 and goes to the ending branch
            // instead of counting.
            if (e.Button == MouseButtons.Left && e.Clicks != 2)
            {
                // clickCount has no upper limit here; the shape keeps growing until an ending
                // press.
                clickCount++;
                Point p = Tool.GetEventPointInArea(drawArea, e.Location);
                if (newMulHVLine == null)
                {
                    newMulHVLine = new MeasureMulHVLine(drawArea, p.X, p.Y, true);
                    newMulHVLine.ISurfaceBox = drawArea;
                    ToolObject.AddNewObject(drawArea, newMulHVLine);
                    // Six empty rectangles are seeded at creation, and six more on every mouse up
                    // while building.
                    for (int ii = 0; ii < 6; ii++)
                    {
                        newMulHVLine.RectangleFList.Add(new RectangleF());
                    }
                }
                // The press position is used only to create the shape; later positions reach
                // pointArray only through OnMouseMove.
                drawArea.Refresh();
            }

            else
            {
                if (newMulHVLine != null)
                {
                    // Discarded if a single click ends it after one point, or a double click ends
                    // it before three clicks.
                    if ((e.Clicks == 1 && clickCount == 1) || (e.Clicks == 2 && clickCount < 3))
                    {
                            // Removal matches by tool type, so the first entry of that type in
                            // list order is the one taken out.
                            for (int i = 0; i < (drawArea.GraphicsList.Count); i++)
                            {
                                if (drawArea.GraphicsList[i].drawToolType == newMulHVLine.drawToolType)
                                {
                                    drawArea.GraphicsList.RemoveAt(i);
                                    break;
                                }
                            }
                        
                    }
                }
                // Both change flags are cleared whether the shape was kept or removed.
                if (newMulHVLine != null)
                {
                    newMulHVLine.pointChange = false;
                    newMulHVLine.mouseUpPointChange = false;
                }
                // This reset runs for every ending press, even when no shape is in progress.
                clickCount = 0;
                newMulHVLine = null;
                ToolObject.OnMouseUpTwo(drawArea, e);
                if (!drawArea.ContinuousDrawingMeasure())
                    drawArea.ActiveTool = PaintDotNet.Annotation.Enum.DrawToolType.Pointer;
            }
        }
        /// <summary>
        /// Runs on every move, button down or not, once a shape exists.
        /// </summary>
        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {

            Point p = Tool.GetEventPointInArea(drawArea, e.Location);
            if (newMulHVLine != null)
            {
                // Indexing entry 0 needs a non-empty list; only that entry is tested for null.
                if (drawArea.GraphicsList[0] != null)
                {
                    if (clickCount == 1)
                    {
                        if (newMulHVLine.pointArray.Count == 1)
                            newMulHVLine.setNextPoint(p);
                        else
                            newMulHVLine.pointArray[1] = p;
                        // The handle index is one past the point index, so handle 2 mirrors
                        // pointArray[1].
                        newMulHVLine.MoveHandleTo(p, 2);
                    }
                    if (clickCount > 1)
                    {
                        // A click with no move since the one before repeats the last point.
                        while (newMulHVLine.pointArray.Count < clickCount)
                            newMulHVLine.pointArray.Add(newMulHVLine.pointArray[newMulHVLine.pointArray.Count - 1]);
                        // Example: two presses with no move between them leave Count at 1. The
                        // loop copies the last point to bring Count to 2, then the cursor is
                        // appended as pointArray[2], giving Count 3.
                        if (newMulHVLine.pointArray.Count == clickCount)
                            newMulHVLine.setNextPoint(p);
                        else
                            newMulHVLine.pointArray[clickCount] = p;
                        // After three presses the live point is pointArray[3], and handle 4 is
                        // moved to the same place.
                        newMulHVLine.MoveHandleTo(p, clickCount + 1);
                    }
                    drawArea.Refresh();
                    drawArea.GraphicsList.Dirty = true;
                }
            }
        }
        /// <summary>
        /// Adds six rectangles per release while a shape is in progress.
        /// </summary>
        public static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (newMulHVLine != null)
            {
                // With three left presses and releases the list holds 6 + 3 × 6 = 24 rectangles.
                // The ending press clears newMulHVLine first, so its release adds none.
                for (int ii = 0; ii < 6; ii++)
                {
                    newMulHVLine.RectangleFList.Add(new RectangleF());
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
            // The shape's flags are left as they are and OnMouseUpTwo is not called.
            newMulHVLine = null;
            clickCount = 0;
        }
    }
}
