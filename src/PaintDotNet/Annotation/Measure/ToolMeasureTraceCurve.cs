/*
 * Mouse handlers for a freehand measure curve, with static state. A single left press adds a
 * MeasureTraceCurve one pixel long and records the press point. While the left button is held,
 * each move either drags the curve's last handle or appends a new point. Which one depends on the
 * squared distance from the last recorded point. On release, a press with no drag removes the
 * first object of the same tool type, the flags are cleared, and the tool may revert to Pointer.
 * beginWithNewObject is the only handler that drops the curve in progress.
 */
using PaintDotNet.Annotation.Enum;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace PaintDotNet.Annotation.Measure
{
    public class ToolMeasureTraceCurve : ToolObject
    {

        #region 变量
        /// <summary>
        /// The last point appended to the curve, not the last mouse position; the distance test
        /// measures from here.
        /// </summary>
        private static int lastX;
        private static int lastY;
        private static MeasureTraceCurve newTraceCurve;
        /// <summary>
        /// Compared against a squared distance, so the threshold is 15 pixels.
        /// </summary>
        private const int minDistance = 225;

        /// <summary>
        /// Set on any left-button move with a curve in progress; cleared on release.
        /// </summary>
        private static bool moved;
        #endregion

        /// <summary>
        /// 鼠标按下事件
        /// </summary>
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs  e)
        {
            // Clicks == 2 is excluded so a double click does not start another curve.
            if (e.Button == MouseButtons.Left && !(e.Clicks == 2))
            {
                Point point = Tool.GetEventPointInArea(drawArea, e.Location);
                // The end point is one pixel off diagonally, so the curve starts with length.
                newTraceCurve = new MeasureTraceCurve(drawArea, point.X, point.Y, point.X + 1, point.Y +1);
                newTraceCurve.ISurfaceBox = drawArea;
                AddNewObject(drawArea, newTraceCurve);
                // 记录
                lastX = point.X;
                lastY = point.Y;
            }
            else
            {
                // A non-left press or a double click drops the curve, so moves are ignored until
                // the next press.
                newTraceCurve = null;
                if (!drawArea.ContinuousDrawingMeasure())
                {
                    // 返回箭头工具
                    drawArea.ActiveTool = DrawToolType.Pointer;
                }
            }
        }

        /// <summary>
        /// 鼠标移动事件
        /// </summary>
        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
            // The point is computed before the button check, even for moves that return early.
            Point point = Tool.GetEventPointInArea(drawArea, e.Location);
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            else if (newTraceCurve == null)
            {
                return;
            }                
            if (newTraceCurve != null)
                newTraceCurve.moved = true;
            moved = true;
            Point point2 = new Point(point.X, point.Y);
            // Squared distance, with no square root. From (100,100), a move to (110,110) gives
            // 200, which is below 225, so the last handle is dragged. A move to (112,110) gives
            // 244, so a point is appended and becomes the new reference.
            int dist = (point.X - lastX) * (point.X - lastX) +
              (point.Y - lastY) * (point.Y - lastY);

            // 如果与上一个点的距离平方小于某个阈值，就更新上一个点
            if (dist < minDistance)
            {
                // Works on newTraceCurve directly, moving its highest-numbered handle,
                // HandleCount, instead of appending.
                newTraceCurve.MoveHandleTo(point2, newTraceCurve.HandleCount);
                drawArea.GraphicsList.Dirty = true;
            }
            else // 否则添加一个新的点
            {
                // lastX and lastY move only here, so slow small steps drag the last point until
                // the total drift reaches 15 pixels.
                newTraceCurve.AddPoint(point2);
                // 记录
                lastX = point.X;
                lastY = point.Y;
                drawArea.GraphicsList.Dirty = true;
            }

            // 重新绘制
            drawArea.Refresh();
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
                    if (newTraceCurve != null)
                    {
                        for (int i = 0; i < drawArea.GraphicsList.Count; ++i)
                        {
                            if (drawArea.GraphicsList[i].drawToolType == newTraceCurve.drawToolType)
                            {
                                drawArea.GraphicsList.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }

                // Reset so the next press starts as a click.
                moved = false;
                // newTraceCurve stays set after release; it is cleared by a non-left press or by
                // beginWithNewObject.
                if (newTraceCurve != null)
                {
                    newTraceCurve.pointChange = false;
                    newTraceCurve.mouseUpPointChange = false;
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
            // Drops the curve in progress so later moves return early.
            newTraceCurve = null;
        }
    }
}
