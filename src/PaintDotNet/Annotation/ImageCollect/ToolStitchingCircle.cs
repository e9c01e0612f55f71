/*
 * Draws a stitching circle with a left-button drag. The press adds a 1x1 DrawStitchingCircle at
 * the image point under the mouse. Each move with the left button held pulls handle 5 of the first
 * GraphicsList entry to the pointer, and the release passes control to ToolObject.OnMouseUpTwo.
 * The handlers depend on that order, since the move acts on whatever sits at index 0. Unless
 * continuous drawing is enabled, the release restores the pointer tool.
 */
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base.SettingModel;
using static PaintDotNet.Base.SettingModel.LabelStyleModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PaintDotNet.Annotation.ImageCollect
{
    /// <summary>
    /// Circle tool: the press creates a 1x1 shape, and the drag moves its handle 5 (bottom-right)
    /// to size it.
    /// </summary>
    public class ToolStitchingCircle : ToolObject
    {
        #region 鼠标图标
        private static Cursor cursor = new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationEllipse.cur"));
        #endregion 鼠标图标

        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point p = Tool.GetEventPointInArea(drawArea, e.Location);
                // Starting at 1x1, a press with no drag still leaves a one-unit shape.
                DrawStitchingCircle drawEllipse = new DrawStitchingCircle(drawArea, p.X, p.Y, 1, 1);
                drawEllipse.ISurfaceBox = drawArea;
                ToolObject.AddNewObject(drawArea, drawEllipse);

            }
        }

        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
            Point p = Tool.GetEventPointInArea(drawArea, e.Location);
            if (e.Button == MouseButtons.Left)
            {
                // Assumes the shape added on mouse down is at index 0 of GraphicsList.
                drawArea.GraphicsList[0].MoveHandleTo(p, 5);
                drawArea.Refresh();
                // Set after each move so the list is flagged as changed throughout the drag.
                drawArea.GraphicsList.Dirty = true;
            }
        }

        public static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
            // Releases of other buttons leave the active tool and the list untouched.
            if (e.Button == MouseButtons.Left)
            {
                if (!drawArea.ContinuousDrawingLabel())
                {
                    drawArea.ActiveTool = DrawToolType.Pointer;
                }
                ToolObject.OnMouseUpTwo(drawArea, e);
            }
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

        public static void beginWithNewObject()
        {

        }
    }
}
