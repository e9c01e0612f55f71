/*
 * Handles mouse input for a tool that places DrawLocationCross annotations. A left press adds a
 * cross at the clicked point sized to the whole document, and dragging with the left button moves
 * handle 5 of the first entry in GraphicsList. The left release switches back to the pointer tool
 * unless continuous drawing is on. CreateLocationCross places one directly from given coordinates,
 * size and z value.
 */
using System.Drawing;

using System.Drawing.Drawing2D;
using System.Windows.Forms;
using PaintDotNet.Annotation.Enum;

using PaintDotNet.Base.SettingModel;
using static PaintDotNet.Base.SettingModel.RulerModel;
using static PaintDotNet.Base.SettingModel.LabelStyleModel;

namespace PaintDotNet.Annotation.ImageCollect
{
    public class ToolLocationCross : ToolObject
    {
        #region 鼠标图标
        private static Cursor cursor = new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationRectangle.cur"));
        #endregion 鼠标图标

        #region 创建交叉辅助标注框
        /// <summary>
        /// 创建一个辅助标注框
        /// </summary>
        /// <param name="drawArea"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public static void CreateLocationCross(ISurfaceBox drawArea, int x, int y, int width, int height, int z)
        {
            // Converts the point with Tool.GetEventPointInArea, as the mouse handlers do, then
            // adds the cross, switches to the pointer tool and leaves the cross selected.
            Point p = Tool.GetEventPointInArea(drawArea, new Point(x, y));
            DrawLocationCross drawRectangle = new DrawLocationCross(drawArea, p.X, p.Y, width, height,z);

            drawRectangle.ISurfaceBox = drawArea;
            ToolObject.AddNewObject(drawArea, drawRectangle);
            drawArea.ActiveTool = DrawToolType.Pointer;
            drawRectangle.Selected = true;
        }
        #endregion 创建交叉辅助标注框

        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The new cross takes the document's width and height, cast to int, and a z value
                // of 0.
                float width = drawArea.GetDocumentSize().Width;
                float height = drawArea.GetDocumentSize().Height;
                Point sp = Tool.GetEventPointInArea(drawArea,e.Location);
                DrawLocationCross drawRectangle = new DrawLocationCross(drawArea, sp.X, sp.Y, (int)width, (int)height, 0);
                drawRectangle.ISurfaceBox = drawArea;
                ToolObject.AddNewObject(drawArea, drawRectangle); 
            }
        }

        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
            Point p = Tool.GetEventPointInArea(drawArea, e.Location);
            if (e.Button == MouseButtons.Left)
            {
                // Treats index 0 of GraphicsList as the cross added on mouse-down; the surface is
                // refreshed and the list marked dirty after each move.
                drawArea.GraphicsList[0].MoveHandleTo(p, 5);
                drawArea.Refresh();
                drawArea.GraphicsList.Dirty = true;
            }
        }

        public static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (!drawArea.ContinuousDrawingLabel())
                {
                    drawArea.ActiveTool = DrawToolType.Pointer;
                }
                // OnMouseUpTwo runs whether or not the tool was switched.
                ToolObject.OnMouseUpTwo(drawArea, e);
            }
        }

        public static void OnMouseClick(ISurfaceBox surfacebox, MouseEventArgs e)
        {

        }

        public static void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, MouseEventArgs e)
        {
            // Double-clicks get the pointer tool's handling.
            ToolPointer.OnMouseLeftDoubleClick(surfacebox, e);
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
