/*
 * Draws a distance line by dragging with the left button. A press creates the line with its ends
 * one pixel apart and adds it, each left-button move sends handle 2 of the first GraphicsList
 * entry to the cursor, and the release ends the drag. The static moved flag records whether any
 * move came between press and release; without one the line is deleted, so a plain click leaves
 * nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Annotation.Measure
{
    public class ToolMeasureDistanceLine : ToolMeasureObject
    {
        private static MeasureDistanceLine line;
        /// <summary>
        /// Set by any left-button move even when no line exists; cleared only on left release.
        /// </summary>
        private static bool moved = false;
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.Clicks != 2)
            {
                Point p = Tool.GetEventPointInArea(drawArea, e.Location);
                if (line == null)
                {
                    // The second end starts at (x+1, y+1), so the two ends differ before the first
                    // move.
                    line = new MeasureDistanceLine(drawArea, new PointF(p.X, p.Y), new PointF(p.X + 1, p.Y + 1));
                    line.ISurfaceBox = drawArea;
                    AddNewObject(drawArea, line);
                }
            }
            else
            {
                // A right or double-click press only drops the reference; the line stays in the
                // list and moved is left as is.
                line = null;
                if (!drawArea.ContinuousDrawingMeasure())
                {
                    drawArea.ActiveTool = PaintDotNet.Annotation.Enum.DrawToolType.Pointer;
                }
            }
        }

        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if(line!=null)
                    line.moved = true;
                moved = true;
                Point p = Tool.GetEventPointInArea(drawArea, e.Location);
                if (e.Button == MouseButtons.Left)
                {
                    if (line != null && drawArea.GraphicsList[0] != null)
                    {
                        drawArea.GraphicsList[0].MoveHandleTo(p, 2);
                        drawArea.Refresh();
                        drawArea.GraphicsList.Dirty = true;
                    }
                }
            }
        }
        public static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // No move since the press, so the first GraphicsList entry with the line's tool
                // type is removed.
                if (moved == false)
                {
                        if (line != null)
                        {
                            for (int i = 0; i < (drawArea.GraphicsList.Count); i++)
                            {
                                if (drawArea.GraphicsList[i].drawToolType == line.drawToolType)
                                {
                                    drawArea.GraphicsList.RemoveAt(i);
                                    break;
                                }
                            }
                        }
                }
                moved = false;
                if (line != null)
                {
                    line.pointChange = false;
                    line.mouseUpPointChange = false;
                }
                line = null;
                // Here the tool switch comes before OnMouseUpTwo, the reverse of the click-built
                // tools.
                if (!drawArea.ContinuousDrawingMeasure())
                    drawArea.ActiveTool = PaintDotNet.Annotation.Enum.DrawToolType.Pointer;
                ToolObject.OnMouseUpTwo(drawArea, e);
            }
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
        /// Empty: line and moved are reset by OnMouseUp, and line also by a non-left press.
        /// </summary>
        public static void beginWithNewObject()
        {
        }
    }
}
