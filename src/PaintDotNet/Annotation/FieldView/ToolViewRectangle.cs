using System;
using System.Windows.Forms;
using System.Drawing;

using PaintDotNet.Resources;
using PaintDotNet.Annotation.Enum;

namespace PaintDotNet.Annotation.FieldView
{
 
    /// <summary>
    /// Annotation FieldView ToolViewRectangle 长方形类
    /// </summary>
    public class ToolViewRectangle : ToolObject
    {
        /// <summary>
        /// OnMouseDown 鼠标左键事件 出入口
        /// </summary>
        /// <param name="surfaceBox">surfaceBox布</param>
        /// <param name="e">鼠标事件参数</param>
        public static new void OnMouseDown(ISurfaceBox surfaceBox, System.Windows.Forms.MouseEventArgs e){
            // Unlike the label tools, any button creates a rectangle here.
            Point p= Tool.GetEventPointInArea(surfaceBox, e.Location);
            // The rectangle starts at the press point; its size comes from the following drag.
            ViewRectangle temp = new ViewRectangle(p.X,p.Y);
            temp.ISurfaceBox = surfaceBox;
            // The combine mode is taken when the shape is created; later mode changes do not
            // affect it.
            temp.combineMode = surfaceBox.GetCombineMode();
            // The move and up handlers use GraphicsList[0], so this relies on AddNewObjectForView
            // putting the new rectangle at index 0.
            AddNewObjectForView(surfaceBox, temp);
        }

        /// <summary>
        /// OnMouseMove 重载实现
        /// </summary>
        /// <param name="drawArea"></param>
        /// <param name="e">鼠标事件参数</param>
        public static new void OnMouseMove(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e)
        {
            Point p = Tool.GetEventPointInArea(drawArea, e.Location);

            if( e.Button == System.Windows.Forms.MouseButtons.Left ) {	
                // Guards against an empty list before indexing.
                if(drawArea.GraphicsList.Count > 0){
                    // Handle 5 is the one dragged while sizing the rectangle.
                    drawArea.GraphicsList[0].MoveHandleTo(p, 5);
                    drawArea.Refresh();
                    drawArea.GraphicsList.Dirty = true;
                }
            }
        }

        /// <summary>
        /// OnMouseUp 重载实现
        /// </summary>
        /// <param name="drawArea"></param>
        /// <param name="e">鼠标事件参数</param>
        public static new void OnMouseUp(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e){
            drawArea.ActiveTool = DrawToolType.Pointer;
            // Only normalizes when a shape exists; an empty list just switches tool and repaints.
            if(drawArea.GraphicsList.Count > 0){
                // A drag up or left leaves the width or height negative; normalizing fixes the
                // bounds before selection.
                drawArea.GraphicsList[0].Normalize();
                drawArea.GraphicsList.OnSelectChanged();
            }
            // Repaints after normalizing so the corrected bounds show.
            drawArea.Refresh();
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
        }
    }
}
