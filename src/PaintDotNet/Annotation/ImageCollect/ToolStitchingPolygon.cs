/*
 * Builds a DrawStitchingPolygon one vertex per left click, keeping the polygon under construction
 * in the static newPolygon field between events. The first left click creates and adds it, and
 * later left clicks append points. Any other button finishes it: a polygon with fewer than three
 * points is removed, the field is cleared, and the tool returns to the pointer unless continuous
 * drawing is on.
 */
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Base.SettingModel;
using static PaintDotNet.Base.SettingModel.LabelStyleModel;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Annotation.ImageCollect
{
    public class ToolStitchingPolygon : ToolObject
    {
        #region 鼠标指针
        private static Cursor cursor = new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationPencil.cur"));

        #endregion 鼠标指针

        /// <summary>
        /// Static, so it is shared across all surfaces; null means the next left click starts a new
        /// polygon.
        /// </summary>
        private static DrawStitchingPolygon newPolygon;

        /// <summary>
        /// 负责决策该这只什么样的Cursor
        /// 负责决策该创建什么样的对象
        /// </summary>
        /// <param name="drawArea">请求接口</param>
        /// <param name="e">基本事件</param>
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point p = Tool.GetEventPointInArea(drawArea, e.Location);
                if (newPolygon == null)
                {
                    newPolygon = new DrawStitchingPolygon(drawArea, p.X, p.Y);
                    newPolygon.ISurfaceBox = drawArea;
                    ToolObject.AddNewObject(drawArea, newPolygon);
                }
                else
                {
                    // Later clicks extend the same polygon through setNextPoint.
                    newPolygon.setNextPoint(p);
                }
                drawArea.Refresh();
            }
            else
            {
                //小于三个点
                if (newPolygon != null && newPolygon.GetPoints().Count <= 2)
                {
                    // Removes index 0 of GraphicsList, the slot this code treats as the polygon it
                    // added.
                    drawArea.GraphicsList.RemoveAt(0);
                }
                newPolygon = null;
                if (!drawArea.ContinuousDrawingLabel())
                {
                    drawArea.ActiveTool = DrawToolType.Pointer;
                }
                ToolObject.OnMouseUpTwo(drawArea, e);
            }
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

        }


        public static void OnDelKeyDown(ISurfaceBox surfacebox, MouseEventArgs e)
        {

        }

        public static void OnDel2KeyDown(ISurfaceBox surfacebox, MouseEventArgs e)
        {

        }

        public static void beginWithNewObject()
        {
            // Drops the polygon under construction without removing it from the surface, so the
            // next left click starts a new one.
            newPolygon = null;
        }
    }
}
