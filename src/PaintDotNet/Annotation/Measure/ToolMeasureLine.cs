/*
 * Mouse handlers for the free measure line, with static state shared across calls. A single left
 * press adds a MeasureLine only when no line is in progress, and a drag moves handle 2 of
 * GraphicsList[0]. On release, a press with no drag removes the first object of the same tool
 * type. The line field is always cleared, the tool reverts to Pointer unless continuous drawing is
 * on, and OnMouseUpTwo runs.
 */
using PaintDotNet.Annotation.Enum;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace PaintDotNet.Annotation.Measure
{
    public class ToolMeasureLine : ToolMeasureObject
    {
        #region 变量
        /// <summary>
        /// Static, so only one line is in progress across all surfaces; non-null blocks a new line
        /// on mouse down.
        /// </summary>
        private static MeasureLine line; // 定义线段对象

        /// <summary>
        /// Marks a drag since the last release; without it, a release counts as a plain click.
        /// </summary>
        private static bool moved;
        #endregion

        /// <summary>
        /// 鼠标按下事件
        /// </summary>
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs  e)
        {
            // Clicks == 2 is excluded so a double click does not start a second line.
            if (e.Button == MouseButtons.Left && !(e.Clicks == 2))
            {
                Point point = Tool.GetEventPointInArea(drawArea, e.Location);
                // A new line is created only when none is in progress.
                if (line == null)
                {
                    // The end point is offset one pixel in both axes, so the line starts with a
                    // small diagonal length.
                    line = new MeasureLine(drawArea, new Point(point.X, point.Y),
                        new Point(point.X + 1, point.Y + 1));
                    line.ISurfaceBox = drawArea;
                    AddNewObject(drawArea, line);
                }
            }
            else
            {
                // Any other press, including a double click, drops the line in progress.
                line = null;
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
                // Set before the point is read, so any left-button move counts as a drag.
                moved = true;
                Point point = Tool.GetEventPointInArea(drawArea, e.Location);
                if (e.Button == MouseButtons.Left)
                {
                    if (line != null && drawArea.GraphicsList[0] != null)
                    {
                        // Moves handle 2 of GraphicsList[0], which must be the line just added for
                        // the drag to shape it.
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

                moved = false;
                if (line != null)
                {
                    line.pointChange = false;
                    line.mouseUpPointChange = false;
                }

                // Cleared on every left release, whether the line is null or not, so the next
                // press can start a new line.
                line = null;

                if (!drawArea.ContinuousDrawingMeasure())
                {
                    //不连续标记工具 ，则回到箭头工具
                    drawArea.ActiveTool = DrawToolType.Pointer;
                }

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
        public static void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, MouseEventArgs e)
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
