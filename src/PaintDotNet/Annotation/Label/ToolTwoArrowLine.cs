using System;
using System.Windows.Forms;
using System.Drawing;

using PaintDotNet.Resources;
using PaintDotNet.Annotation.Enum;

namespace PaintDotNet.Annotation.Label
{
    /// <summary>
    /// Summary description for ToolTwoArrowLine.
    /// </summary>
    public class ToolTwoArrowLine : ToolObject
    {
        /// <summary>
        /// One cursor instance is shared by every use of this tool and is loaded once from the
        /// embedded resource.
        /// </summary>
        private static System.Windows.Forms.Cursor cursor = new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationRectangle.cur"));

       
        /// <summary>
        /// 根据鼠标事件调整坐标，并在surfaceBox添加 DrawTwoArrowLine对象
        /// </summary>
        /// <param name="drawArea"></param>
        /// <param name="e"></param>
        public static new void OnMouseDown(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e){
            // Only the left button starts a line; other buttons add nothing.
            if( e.Button == System.Windows.Forms.MouseButtons.Left  ){
                Point p = Tool.GetEventPointInArea(drawArea, e.Location);
                // The end point starts one pixel down and right of the start so the line is never
                // zero length before the drag.
                DrawTwoArrowLine newLine = new DrawTwoArrowLine(drawArea, p.X, p.Y, p.X + 1, p.Y + 1); 
                newLine.ISurfaceBox = drawArea;
                // The move handler edits GraphicsList[0], so this relies on AddNewObject placing
                // the new line at index 0.
                AddNewObject(drawArea, newLine);
            }
        }

        /// <summary>
        /// OnMouseMove 重载实现
        /// </summary>
        /// <param name="drawArea"></param>
        /// <param name="e">鼠标事件参数</param>
        public static new void OnMouseMove(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e)
        {
            Point p = Tool.GetEventPointInArea(drawArea, e.Location);

            // The cursor is set on every move, whether or not a button is held.
            drawArea.Cursor = cursor;
            if( e.Button == System.Windows.Forms.MouseButtons.Left ) {	
                // Handle 2 is the line's end point and follows the pointer during the drag.
                drawArea.GraphicsList[0].MoveHandleTo(p, 2);
                drawArea.Refresh();
                // Marks the list changed only after the repaint.
                drawArea.GraphicsList.Dirty = true;
            }
        }

      
        /// <summary>
        /// OnMouseUp 重载实现
        /// </summary>
        /// <param name="drawArea"></param>
        /// <param name="e">鼠标事件参数</param>
        public static void OnMouseUp(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e)
        {
            if(e.Button == System.Windows.Forms.MouseButtons.Left){
                // With continuous drawing on, the tool stays active so the next press draws
                // another line.
                if(!drawArea.ContinuousDrawingLabel()){
                    drawArea.ActiveTool = PaintDotNet.Annotation.Enum.DrawToolType.Pointer;
                }
                // Runs whether or not the tool was switched.
                OnMouseUpTwo(drawArea, e);
            }
        }
       
        /// <summary>
        /// OnMouseClick 重载实现 null function
        /// </summary>
        /// <param name="surfacebox"></param>
        /// <param name="e">鼠标事件参数</param>
        public static new void OnMouseClick(ISurfaceBox surfacebox, System.Windows.Forms.MouseEventArgs e){
        }

        /// <summary>
        /// null function
        /// </summary>
        /// <param name="surfacebox"></param>
        /// <param name="e"></param>
        public static new void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, System.Windows.Forms.MouseEventArgs e){
        }

        /// <summary>
        /// null function
        /// </summary>
        /// <param name="surfacebox"></param>
        /// <param name="e"></param>
        public static new void OnDelKeyDown(ISurfaceBox surfacebox, System.Windows.Forms.MouseEventArgs e){
        }

        /// <summary>
        /// null function
        /// </summary>
        /// <param name="surfacebox"></param>
        /// <param name="e"></param>
        public static new void OnDel2KeyDown(ISurfaceBox surfacebox, System.Windows.Forms.MouseEventArgs e){
        }
       
        /// <summary>
        /// null function
        /// </summary>
        public static new void beginWithNewObject() {
        }
    }
}
