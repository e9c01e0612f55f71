/*
 * Builds a triangle annotation from successive single left presses. The first press creates a
 * ViewTriangleEx and adds it via AddNewObjectForView, and later presses add points with
 * SetNextPoint. Once the shape reports more than two points, the tool finishes and returns to the
 * pointer. Any other press, including a left double click, ends the tool early and discards a
 * shape with two or fewer points. The shape in progress is held in one static field, which
 * beginWithNewObject clears.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using PaintDotNet.Resources;
using PaintDotNet.Annotation.Enum;

namespace PaintDotNet.Annotation.FieldView
{
   /// <summary>
    /// Annotation FieldView ToolViewTriangleEx 三角形调节细节版
    /// </summary>
    public class ToolViewTriangleEx : ToolObject
    {
        static private ViewTriangleEx _viewPolygon;
        
        /// <summary>
        /// OnMouseDown 鼠标左键事件 出入口
        /// </summary>
        /// <param name="surfaceBox">surfaceBox布</param>
        /// <param name="e">鼠标事件参数</param>
        public static new void OnMouseDown(ISurfaceBox surfaceBox, System.Windows.Forms.MouseEventArgs e){
            // Checking e.Clicks == 2 sends the second press of a double click to the other branch,
            // so it is not added as a vertex.
            if(e.Button == MouseButtons.Left && !(e.Clicks == 2)){
                Point p= Tool.GetEventPointInArea(surfaceBox, e.Location);
                if(_viewPolygon == null){
                    _viewPolygon = new ViewTriangleEx(p.X,p.Y);
                    _viewPolygon.ISurfaceBox = surfaceBox;
                    _viewPolygon.combineMode = surfaceBox.GetCombineMode();
                    AddNewObjectForView(surfaceBox, _viewPolygon);
                }
                else{
                    _viewPolygon.SetNextPoint(p);
                }
                surfaceBox.Refresh();
                // Completion check after each added point. Clearing the field here means the next
                // press with this tool starts a new triangle.
                if(_viewPolygon.GetPoints().Count > 2)
                {
                    _viewPolygon = null;
                    surfaceBox.ActiveTool = DrawToolType.Pointer;
                    surfaceBox.GraphicsList.OnSelectChanged();
                }
            }else//右键结束操作
            {
                if(_viewPolygon != null && _viewPolygon.GetPoints().Count <= 2)
                {
                   // Removes whatever sits at index 0 of the graphics list, not the field's object
                   // by reference.
                   surfaceBox.GraphicsList.RemoveAt(0);
                }
                // Cleared in every case, so a shape with more than two points is kept but no
                // longer extended.
                _viewPolygon = null;
                surfaceBox.ActiveTool = DrawToolType.Pointer;
                surfaceBox.GraphicsList.OnSelectChanged();
            }
        }

        /// <summary>
        /// OnMouseMove 重载实现
        /// </summary>
        /// <param name="drawArea"></param>
        /// <param name="e">鼠标事件参数</param>
        public static new void OnMouseMove(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e){
        }

        /// <summary>
        /// OnMouseUp 重载实现
        /// </summary>
        /// <param name="drawArea"></param>
        /// <param name="e">鼠标事件参数</param>
        public static new void OnMouseUp(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e){
        }
       
        /// <summary>
        /// OnMouseClick 重载实现
        /// </summary>
        /// <param name="drawArea"></param>
        /// <param name="e">鼠标事件参数</param>
        public static new void OnMouseClick(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e){
        }

        /// <summary>
        /// OnMouseLeftDoubleClick 重载实现
        /// </summary>
        /// <param name="surfacebox"></param>
        /// <param name="e">鼠标事件参数</param>
        public static new void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, System.Windows.Forms.MouseEventArgs e){
        }

        /// <summary>
        /// OnDelKeyDown 重载实现
        /// </summary>
        /// <param name="surfacebox"></param>
        /// <param name="e">键盘事件参数</param>
        public static new void OnDelKeyDown(ISurfaceBox surfacebox, System.Windows.Forms.MouseEventArgs e){
        }

        /// <summary>
        /// OnDel2KeyDown 重载实现
        /// </summary>
        /// <param name="surfacebox"></param>
        /// <param name="e">键盘事件参数</param>
        public static new void OnDel2KeyDown(ISurfaceBox surfacebox, System.Windows.Forms.MouseEventArgs e){
        }
        
        public static new void beginWithNewObject() {
            // Drops the reference only; the object stays in the graphics list.
            _viewPolygon = null;
        }
    }
}
