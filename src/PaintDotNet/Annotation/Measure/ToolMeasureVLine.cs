/*
 * Mouse handlers for the vertical measure tool, with state in static fields. A single left press
 * adds a MeasureVLine one pixel tall, and a left drag moves handle 2 of the first object in
 * GraphicsList. On release, a press with no drag removes the first object of the same tool type.
 * The line and flags are then cleared, the tool returns to Pointer unless continuous drawing is
 * on, and OnMouseUpTwo runs.
 */
using PaintDotNet.Annotation.Enum;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace PaintDotNet.Annotation.Measure
{
    public class ToolMeasureVLine : ToolMeasureObject
    {
        #region 变量
        /// <summary>
        /// Static, so one vertical line is in progress at a time across all surfaces.
        /// </summary>
        private static MeasureVLine line; // 定义线段对象

        /// <summary>
        /// Set by any left-button move, cleared on release; separates a click from a drag.
        /// </summary>
        private static bool moved;
        #endregion

        /// <summary>
        /// 鼠标按下事件
        /// </summary>
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs  e)
        {
            // Clicks == 2 is excluded so the second press of a double click adds no line.
            if (e.Button == MouseButtons.Left && !(e.Clicks == 2))
            {
                Point point = Tool.GetEventPointInArea(drawArea, e.Location);
                // The end point is one pixel lower, so the new line is vertical and has length.
                line = new MeasureVLine(drawArea, new Point(point.X, point.Y),
                    new Point(point.X, point.Y + 1));
                line.ISurfaceBox = drawArea;
                AddNewObject(drawArea, line);
            }
            else
            {
                // A non-left press or a double click keeps line as it is and may switch back to
                // Pointer.
                if (!drawArea.ContinuousDrawingMeasure())
                {
                    //不连续标记工具 ，则回到箭头工具
                    drawArea.ActiveTool = DrawToolType.Pointer;
                }
            }
        }

        /// <summary>
        /// 鼠标移动事件
        /// </summary>
        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (line != null)
                    line.moved = true;
                // Set before the point is read, so every left-button move counts as a drag.
                moved = true;
                Point point = Tool.GetEventPointInArea(drawArea, e.Location);
                if (e.Button == MouseButtons.Left)
                {
                    if (line != null && drawArea.GraphicsList[0] != null)
                    {
                        // Moves handle 2 of GraphicsList[0], which must be the new line for the
                        // drag to stretch it.
                        drawArea.GraphicsList[0].MoveHandleTo(point, 2);
                        drawArea.Refresh();
                        drawArea.GraphicsList.Dirty = true;
                    }
                }
            }
        }

        /// <summary>
        /// 鼠标按下弹起事件
        /// </summary>
        public static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // A click without a drag removes the first list object with the same tool type.
                if (!moved)
                {
                    if (line != null)
                    {
                        for (int i = 0; i < drawArea.GraphicsList.Count; ++i)
                        {
                            if (drawArea.GraphicsList[i].drawToolType == line.drawToolType)
                            {
                                drawArea.GraphicsList.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }

                // Reset so the next gesture starts as a click.
                moved = false;
                if (line != null)
                {
                    line.pointChange = false;
                    line.mouseUpPointChange = false;
                    // Cleared only when non-null, so later moves with no new press are ignored.
                    line = null;
                }

                if (!drawArea.ContinuousDrawingMeasure())
                    // 返回箭头工具
                    drawArea.ActiveTool = DrawToolType.Pointer;

                // Runs after the tool switch, as the last step of a left release.
                OnMouseUpTwo(drawArea, e);
            }
        }

        /// <summary>
        /// 鼠标单击事件
        /// </summary>
        public static void OnMouseClick(ISurfaceBox drawArea, MouseEventArgs  e)
        {
        }

        /// <summary>
        /// 鼠标左键双击事件
        /// </summary>
        public static void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, MouseEventArgs  e)
        {
        }

        /// <summary>
        /// Del键按下事件
        /// </summary>
        public static void OnDelKeyDown(ISurfaceBox surfacebox, MouseEventArgs e)
        {
        }

        /// <summary>
        /// 2键按下事件
        /// </summary>
        public static void OnDel2KeyDown(ISurfaceBox surfacebox, MouseEventArgs e)
        {
        }

        public static void beginWithNewObject()
        {
        }
    }
}
