/*
 * Adds an artwork rectangle to a surface only through CreateRectangle, which builds the shape from
 * the given id, pen and rectangle, registers it with the surface, switches the active tool back to
 * the pointer and selects the new shape. Its mouse and key handlers do nothing, apart from a left
 * double click that writes a console message.
 */
using System;
using System.Drawing;

using System.Drawing.Drawing2D;
using System.Windows.Forms;
using PaintDotNet.Annotation.Enum;

using static PaintDotNet.Base.SettingModel.LabelStyleModel;

namespace PaintDotNet.Annotation.ImageCollect
{
    /// <summary>
    /// Artwork rectangle tool; only programmatic creation does anything, and mouse input is
    /// ignored.
    /// </summary>
    public class ToolArtworkRectangle : ToolObject
    {
        #region 鼠标图标
        /// <summary>
        /// Loaded once from the embedded cursor resource when the class is first initialized.
        /// </summary>
        private static Cursor cursor = new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationRectangle.cur"));
        #endregion 鼠标图标

        /// <summary>
        /// create an artwork rectangle
        /// </summary>
        /// <param name="drawArea">请求接口</param>
        /// <param name="id">项目编号</param>
        /// <param name="pen">画笔</param>
        /// <param name="rect">矩形框的属性</param>
        public static void CreateRectangle(ISurfaceBox drawArea, int id, Pen pen, Rectangle rect)
        {

            // rect is used as given here, not passed through Tool.GetEventPointInArea as the
            // stitching tools' create methods do.
            DrawArtworkRectangle drawRectangle = new DrawArtworkRectangle(drawArea, id, pen, rect);

            drawRectangle.ISurfaceBox = drawArea;
            ToolObject.AddNewObject(drawArea, drawRectangle);
            // Creation ends in this call, so no press or drag is needed to place the shape.
            drawArea.ActiveTool = DrawToolType.Pointer;
            drawRectangle.Selected = true;
        }

        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {

        }

        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {

        }

        public static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {

        }

        public static void OnMouseClick(ISurfaceBox surfacebox, MouseEventArgs e)
        {

        }


        public static void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, MouseEventArgs e)
        {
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
