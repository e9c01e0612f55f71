/*
 * Handles mouse input for drawing DrawStitchingRectangle annotations by dragging. A left press
 * adds a 1x1 rectangle at the converted point, and dragging with the left button moves its handle
 * 5, the bottom-right corner. The left release returns to the pointer tool unless continuous
 * drawing is on. CreateRectangle adds one of a given size directly and selects it.
 */
using System;
using System.Drawing;

using System.Drawing.Drawing2D;
using System.Windows.Forms;
using PaintDotNet.Annotation.Enum;

using static PaintDotNet.Base.SettingModel.LabelStyleModel;

namespace PaintDotNet.Annotation.ImageCollect
{
    public class ToolStitchingRectangle : ToolObject
    {
        #region 鼠标图标
        private static Cursor cursor = new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationRectangle.cur"));
        #endregion 鼠标图标

        #region 创建矩形框
        /// <summary>
        /// 创建一个矩形框
        /// </summary>
        /// <param name="drawArea"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public static void CreateRectangle(ISurfaceBox drawArea, int x, int y, int width, int height)
        {
            // Converts coordinates as mouse events do, then switches to the pointer tool and
            // selects the new rectangle so its handles are active.
            Point p = Tool.GetEventPointInArea(drawArea,new Point(x, y));
            DrawStitchingRectangle drawRectangle = new DrawStitchingRectangle(drawArea, p.X, p.Y, width, height);

            drawRectangle.ISurfaceBox = drawArea;
            ToolObject.AddNewObject(drawArea, drawRectangle);
            drawArea.ActiveTool = DrawToolType.Pointer;
            drawRectangle.Selected = true;
        }
        #endregion 创建矩形框
        
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point p = Tool.GetEventPointInArea(drawArea, e.Location);
                // A 1x1 size gives the rectangle a nonzero extent until the first move sets its
                // bottom-right corner.
                DrawStitchingRectangle drawRectangle = new DrawStitchingRectangle(drawArea, p.X, p.Y, 1, 1);
                drawRectangle.ISurfaceBox = drawArea;
                ToolObject.AddNewObject(drawArea, drawRectangle);
            }
        }

        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
            Point p = Tool.GetEventPointInArea(drawArea, e.Location);
            if (e.Button == MouseButtons.Left)
            {
                // Handle 5 sets right and bottom, so dragging above or left of the start point
                // leaves width or height negative; DrawStitchingRectangle.Draw copes by
                // normalising the outline and using absolute sizes for tile counts. Index 0 is
                // taken to be the rectangle added on mouse-down.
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
                ToolObject.OnMouseUpTwo(drawArea, e);
            }
        }

        public static void OnMouseClick(ISurfaceBox surfacebox, MouseEventArgs e)
        {

        }


        public static void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, MouseEventArgs e)
        {   
            // Only writes a message to the console; nothing is changed on the surface.
            Console.WriteLine("鼠标左键双击");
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
