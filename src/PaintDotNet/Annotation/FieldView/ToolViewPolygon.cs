/*
 * Builds a polygon annotation one vertex per left press: the first press creates a ViewPolygon at
 * the clicked point and registers it through AddNewObjectForView, and each later press appends a
 * point to that same object. A press with any other button ends the tool and hands control back to
 * the pointer tool. The polygon in progress lives in a static field, so it survives between events
 * and is shared by every surface. beginWithNewObject clears it so that the next left press starts
 * a fresh shape. The move, up, click and key handlers do nothing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using PaintDotNet.Resources;
using PaintDotNet.Annotation.Enum;

namespace PaintDotNet.Annotation.FieldView
{

    /// <summary>
    /// Annotation FieldView ToolViewPolygon 多边形类
    /// </summary>
    public class ToolViewPolygon : ToolObject
    {
        /// <summary>
        /// Polygon currently being built; null means the next left press creates a new one.
        /// </summary>
        private static ViewPolygon viewPolygon;
        
        /// <summary>
        /// OnMouseDown 鼠标左键事件 出入口
        /// </summary>
        /// <param name="surfaceBox">surfaceBox布</param>
        /// <param name="e">鼠标事件参数</param>
        public static new void OnMouseDown(ISurfaceBox surfaceBox, System.Windows.Forms.MouseEventArgs e){
            if(e.Button == MouseButtons.Left  ){
                Point p= Tool.GetEventPointInArea(surfaceBox, e.Location);
                // The null check separates the first vertex from later ones, so every click after
                // the first extends the same object until the field is reset.
                if(viewPolygon == null){
                    viewPolygon = new ViewPolygon(p.X,p.Y);
                    viewPolygon.ISurfaceBox = surfaceBox;
                    viewPolygon.combineMode = surfaceBox.GetCombineMode();
                    AddNewObjectForView(surfaceBox, viewPolygon);
                }
                else{
                    viewPolygon.setNextPoint(p);
                }
                surfaceBox.Refresh();
            }else{//右键结束操作
                // A shape with two or fewer points is taken out of the graphics list and the field
                // is cleared. With more points the shape stays, and the field is left for
                // beginWithNewObject to reset.
                if(viewPolygon != null && viewPolygon.GetPoints().Count <= 2)
                {
                   surfaceBox.GraphicsList.RemoveObj(viewPolygon);
                   viewPolygon = null;
                }
                surfaceBox.ActiveTool = DrawToolType.Pointer;
                surfaceBox.GraphicsList.OnSelectChanged();
            }
        }

        /// <summary>
        /// null
        /// </summary>
        /// <param name="drawArea"></param>
        /// <param name="e">鼠标事件参数</param>
        public static new void OnMouseMove(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e){
        }

        /// <summary>
        /// null
        /// </summary>
        /// <param name="drawArea"></param>
        /// <param name="e">鼠标事件参数</param>
        public static new void OnMouseUp(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e){
        }
       
        /// <summary>
        /// null
        /// </summary>
        /// <param name="drawArea"></param>
        /// <param name="e">鼠标事件参数</param>
        public static new void OnMouseClick(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e){
        }

        /// <summary>
        /// null
        /// </summary>
        /// <param name="surfacebox"></param>
        /// <param name="e">鼠标事件参数</param>
        public static new void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, System.Windows.Forms.MouseEventArgs e){
        }

        /// <summary>
        /// null
        /// </summary>
        /// <param name="surfacebox"></param>
        /// <param name="e">键盘事件参数</param>
        public static new void OnDelKeyDown(ISurfaceBox surfacebox, System.Windows.Forms.MouseEventArgs e){
        }

        /// <summary>
        /// null
        /// </summary>
        /// <param name="surfacebox"></param>
        /// <param name="e">键盘事件参数</param>
        public static new void OnDel2KeyDown(ISurfaceBox surfacebox, System.Windows.Forms.MouseEventArgs e){
        }
        
        public static new void beginWithNewObject() {
            viewPolygon = null;
        }
    }
}
