/*
 * Creates a rounded-rectangle label by press and drag. A left press adds a 1 by 1
 * DrawRoundRectangle at the pressed point. Moves with the left button held drag handle 5 of the
 * first item in the graphics list. A left release either keeps the tool for continuous labelling
 * or switches to the pointer, and then calls OnMouseUpTwo. The cursor is loaded once and shared
 * through a static field.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using PaintDotNet.Resources;
using PaintDotNet.Annotation.Enum;

namespace PaintDotNet.Annotation.Label
{
    /// <summary>
    /// Summary description for ToolRoundRectangle.
    /// </summary>
    public class ToolRoundRectangle : ToolObject
    {
        /// <summary>
        /// Loaded from an embedded resource when the type is first used. OnMouseMove assigns it on
        /// every move, with or without a button held.
        /// </summary>
        private static System.Windows.Forms.Cursor cursor = new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationRectangle.cur"));
        
        /// <summary>
        /// 根据鼠标事件调整坐标，并在surfaceBox添加 DrawRoundRectangle对象
        /// </summary>
        /// <param name="drawArea"></param>
        /// <param name="e"></param>
        public static new void OnMouseDown(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e){
            if( e.Button == System.Windows.Forms.MouseButtons.Left  ){
                Point p = Tool.GetEventPointInArea(drawArea, e.Location);
                // The shape starts 1 by 1 at the pressed point; the drag then resizes it through
                // handle 5.
                DrawRoundRectangle newRect = new DrawRoundRectangle(drawArea, p.X, p.Y, 1,1); 
                newRect.ISurfaceBox = drawArea;
                AddNewObject(drawArea, newRect);
            }
        }

        /// <summary>
        /// 根据鼠标事件调整坐标， 设定surfaceBox的cursor属性
        /// 设定drawArea.GraphicsList[0]的位置
        /// </summary>
        /// <param name="drawArea"></param>
        /// <param name="e">鼠标事件参数</param>
        public static new void OnMouseMove(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e)
        {
            Point p = Tool.GetEventPointInArea(drawArea, e.Location);
            drawArea.Cursor = cursor;
            if( e.Button == System.Windows.Forms.MouseButtons.Left ) {	
                // Handle 5 of item 0 follows the mapped pointer. Example: press at (20,20) and
                // drag to (80,50); the handle moves to (80,50) once GetEventPointInArea has mapped
                // the location.
                drawArea.GraphicsList[0].MoveHandleTo(p, 5);
                drawArea.Refresh();
                drawArea.GraphicsList.Dirty = true;
            }
        }

      
        /// <summary>
        /// 按下事件为鼠标左键，且不能是连续标注时，将tool切换为鼠标Pointer，OnMouseUpTwo函数也在这里。
        /// </summary>
        /// <param name="drawArea"></param>
        /// <param name="e"></param>
        public static void OnMouseUp(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e)
        {
            if( ( e.Button == System.Windows.Forms.MouseButtons.Left) ) {

                // ContinuousDrawingLabel decides whether the tool stays active for another label.
                // OnMouseUpTwo runs in both cases, but only for a left release.
                if(!drawArea.ContinuousDrawingLabel()){
                    drawArea.ActiveTool = PaintDotNet.Annotation.Enum.DrawToolType.Pointer;
                }
                OnMouseUpTwo(drawArea, e);
            }
        }
       
        /// <summary>
        /// null
        /// </summary>
        /// <param name="surfacebox"></param>
        /// <param name="e"></param>
        public static new void OnMouseClick(ISurfaceBox surfacebox, System.Windows.Forms.MouseEventArgs e){
        }

        /// <summary>
        /// null
        /// </summary>
        /// <param name="surfacebox"></param>
        /// <param name="e"></param>
        public static new void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, System.Windows.Forms.MouseEventArgs e){
        }

        /// <summary>
        /// null
        /// </summary>
        /// <param name="surfacebox"></param>
        /// <param name="e"></param>
        public static new void OnDelKeyDown(ISurfaceBox surfacebox, System.Windows.Forms.MouseEventArgs e){
        }

        /// <summary>
        /// null
        /// </summary>
        /// <param name="surfacebox"></param>
        /// <param name="e"></param>
        public static new void OnDel2KeyDown(ISurfaceBox surfacebox, System.Windows.Forms.MouseEventArgs e){
        }
        
        /// <summary>
        /// No per-drawing state is kept, so there is nothing to reset.
        /// </summary>
        public static new void beginWithNewObject() {
        }
    }
}
