/*
 * Builds a MeasureLength from three left presses, keeping the shape under construction and the
 * press count in static fields shared by every call. The first press creates the shape and adds it
 * to the surface's graphics list. Between presses the move handler keeps a live point at index
 * clickCount on the cursor. A later press either keeps that point or, if there was no move,
 * appends its own position. The third press, or an ending right or double click, clears the static
 * state, calls OnMouseUpTwo and returns to the pointer tool unless continuous measuring is on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Annotation.Measure
{
    /// <summary>
    /// Three-click tool for MeasureLength.
    /// </summary>
    public class ToolMeasureLength : ToolMeasureObject
    {
        private static MeasureLength newLength = null;
        private static int clickCount = 0;
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            // The second press of a double click reports Clicks == 2 and falls to the else branch,
            // so a left double click ends the shape instead of adding a point.
            if (e.Button == MouseButtons.Left && e.Clicks != 2)
            {
                clickCount++;
                Point p = Tool.GetEventPointInArea(drawArea, e.Location);
                // If the mouse moved since the previous press, the move handler already appended
                // the live point, so Count equals clickCount and this press adds nothing. For
                // example, press 2 after a move finds Count 2 and keeps the moved point. Without a
                // move, Count is below clickCount and the press position is appended.
                if (newLength == null)
                {
                    newLength = new MeasureLength(drawArea, p.X, p.Y, true);
                    newLength.ISurfaceBox = drawArea;
                    ToolObject.AddNewObject(drawArea, newLength);
                }
                else if (newLength.pointArray.Count < clickCount)
                    newLength.setNextPoint(p);
                drawArea.Refresh();
                // The third click finishes; clickCount is set back to zero so the next press
                // starts a new shape.
                if (clickCount == 3)
                {
                    // The flag is cleared now because the static reference is dropped next, and
                    // nothing here can reach the shape afterwards.
                    newLength.pointChange = false;
                    clickCount = 0;
                    newLength = null;
                    // OnMouseUpTwo runs on the finishing press itself, since OnMouseUp in this
                    // class does nothing.
                    ToolObject.OnMouseUpTwo(drawArea, e);
                    if (!drawArea.ContinuousDrawingMeasure())
                        drawArea.ActiveTool = PaintDotNet.Annotation.Enum.DrawToolType.Pointer;

                }
            }

            else
            {
                if (newLength != null)
                {
                    // Discarded when a single click ends it after one point, or a double click
                    // ends it before the third click.
                    if ((e.Clicks == 1 && clickCount == 1) || (e.Clicks == 2 && clickCount < 3))
                    {
                            // The match is by tool type, not by reference, so the first entry of
                            // that type in list order is the one removed.
                            for (int i = 0; i < (drawArea.GraphicsList.Count); i++)
                            {
                                if (drawArea.GraphicsList[i].drawToolType == newLength.drawToolType)
                                {
                                    drawArea.GraphicsList.RemoveAt(i);
                                    break;
                                }
                            }
                        
                    }
                }
                // The flag is cleared on every ending path, whether the shape was removed above or
                // kept.
                if (newLength != null)
                    newLength.pointChange = false;
                // This reset runs for any non-left or double press, even with no shape in
                // progress, so such a press still calls OnMouseUpTwo and may switch tools.
                newLength = null;
                clickCount = 0;
                ToolObject.OnMouseUpTwo(drawArea, e);
                if (!drawArea.ContinuousDrawingMeasure())
                {
                    drawArea.ActiveTool = PaintDotNet.Annotation.Enum.DrawToolType.Pointer;
                }
            }
        }
        /// <summary>
        /// Move events are handled whether or not a button is down; nothing happens until a press
        /// has created the shape.
        /// </summary>
        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {

            Point p = Tool.GetEventPointInArea(drawArea, e.Location);
            if (newLength != null)
            {
                // Tracking stops once the third click has been counted.
                if (clickCount < 3)
                {
                    // Indexing entry 0 needs a non-empty list; the check tests only that entry for
                    // null, not that it is the shape being built.
                    if (drawArea.GraphicsList[0] != null)
                    {
                        if (clickCount == 1)
                        {
                            if (newLength.pointArray.Count == 1)
                                newLength.setNextPoint(p);
                            else
                                newLength.pointArray[1] = p;
                        }
                        // Covers the second segment. After 2 clicks the array has 2 points, so
                        // index 2 is appended once and then updated.
                        if (clickCount == 2)
                        {
                            if (newLength.pointArray.Count == 2)
                                newLength.setNextPoint(p);
                            else
                                newLength.pointArray[2] = p;
                        }
                        drawArea.Refresh();
                        drawArea.GraphicsList.Dirty = true;
                    }
                }
            }
        }
        /// <summary>
        /// All steps of this tool happen on presses, so releases are ignored.
        /// </summary>
        public static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }

        public static void OnMouseClick(ISurfaceBox surfacebox, MouseEventArgs e)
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
        /// Clears the static state so a new length starts on the next click.
        /// </summary>
        public static void beginWithNewObject()
        {
            // The shape's flags are left as they are and OnMouseUpTwo is not called, unlike the
            // ending paths in OnMouseDown.
            newLength = null;
            clickCount = 0;
        }
    }
}
