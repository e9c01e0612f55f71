/*
 * Measures a three-point arc from three left clicks, keeping the arc in progress and the click
 * count in static fields shared by the handlers. The first click creates the arc. OnMouseMove
 * keeps the point at index clickCount under the cursor, so each click fixes that point by moving
 * the count on. The third click ends the arc. A double click or a click of another button ends it
 * early, and the tool returns to the pointer unless continuous measuring is on.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PaintDotNet.Annotation.Measure
{
    public class ToolMeasureThreePointArc : ToolMeasureObject
    {
        /// <summary>
        /// Arc in progress, or null between arcs.
        /// </summary>
        private static MeasureThreePointArc newThreePointArc;
        /// <summary>
        /// Left clicks on the current arc, 1 or 2 while it is in progress.
        /// </summary>
        private static int clickCount = 0;
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left && !(e.Clicks == 2))
            {
                // Every left click counts, including the one that creates the arc.
                clickCount++;
                Point tempPoint = Tool.GetEventPointInArea(drawArea, e.Location);
                if (newThreePointArc == null)
                {
                    newThreePointArc = new MeasureThreePointArc(drawArea, tempPoint.X, tempPoint.Y, true);
                    newThreePointArc.ISurfaceBox = drawArea;
                    AddNewObject(drawArea, newThreePointArc);
                }
                else if (clickCount == 2 && newThreePointArc.pointArray.Count == 1)
                {
                    // Reached when the second click comes with no move since the first, so no
                    // second point exists yet. Only the second click appends a point here; the
                    // third point comes from OnMouseMove.
                    newThreePointArc.setNextPoint(tempPoint);
                }
                drawArea.Refresh();

                // The third click completes the arc and clears the state so the next click starts
                // a new one.
                if (clickCount == 3)
                {
                    newThreePointArc.pointChange = false;
                    clickCount = 0;
                    newThreePointArc = null;
                    OnMouseUpTwo(drawArea, e);
                    if (!drawArea.ContinuousDrawingMeasure())
                        drawArea.ActiveTool = Annotation.Enum.DrawToolType.Pointer;
                }
            }
            else
            {
                if (newThreePointArc != null)
                {
                    // Another button after one click, or any double click, since the count is 1 or
                    // 2 while an arc exists, removes the first list entry of this tool type.
                    // Another button after two clicks keeps the arc.
                    if ((e.Clicks == 1 && clickCount == 1)||
                        (e.Clicks == 2 && clickCount < 3))
                    {
                        for (int i = 0; i < drawArea.GraphicsList.Count; i++)
                        {
                            if (drawArea.GraphicsList[i].drawToolType == newThreePointArc.drawToolType)
                            {
                                drawArea.GraphicsList.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }

                if (newThreePointArc != null)
                    newThreePointArc.pointChange = false;
                clickCount = 0;
                newThreePointArc = null;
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

            if (newThreePointArc != null)
            {
                // The point at index clickCount tracks the cursor: index 1 after one click, index
                // 2 after two.
                if (clickCount < 3)
                {
                    if (drawArea.GraphicsList[0] != null)
                    {
                        // The first move after a click appends the trailing point; later moves
                        // overwrite it.
                        if (clickCount == 1)
                        {
                            if (newThreePointArc.pointArray.Count == 1)
                                newThreePointArc.setNextPoint(mousePoint);
                            else
                                newThreePointArc.pointArray[1] = (PointF)mousePoint;
                        }
                        if (clickCount == 2)
                        {
                            if (newThreePointArc.pointArray.Count == 2)
                                newThreePointArc.setNextPoint(mousePoint);
                            else
                                newThreePointArc.pointArray[2] = (PointF)mousePoint;
                        }
                        
                        drawArea.Refresh();
                        drawArea.GraphicsList.Dirty = true;
                    }
                }
            }
        }
        /// <summary>
        /// Mouse-down and mouse-move do the work, so these handlers are empty.
        /// </summary>
        public static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e) { }
        public static void OnMouseClick(ISurfaceBox drawArea, MouseEventArgs e) { }

        public static void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, MouseEventArgs e) { }

        public static void OnDelKeyDown(ISurfaceBox surfacebox, MouseEventArgs e) { }
        public static void OnDel2KeyDown(ISurfaceBox surfacebox, MouseEventArgs e) { }

        /// <summary>
        /// Drops any arc in progress and zeroes the count; hides the base member of the same name.
        /// </summary>
        public static new void beginWithNewObject()
        {
            newThreePointArc = null;
            clickCount = 0;
        }
    }
}
