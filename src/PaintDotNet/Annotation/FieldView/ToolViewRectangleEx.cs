/*
 * Draws a rectangle annotation in three left presses, driven by a step counter. The first press
 * creates the shape. Mouse movement then shapes stage 1, a second press advances to stage 2,
 * movement shapes that stage, and a third press finishes. Both OnMouseDown and OnMouseMove route
 * into WorkFlowCreat, which reads the static _step and rect fields to decide what each event
 * means. A right button on any routed event removes the unfinished rectangle and resets the state
 * through Cancel and Done.
 */
using System.Windows.Forms;
using System.Drawing;

using PaintDotNet.Resources;
using PaintDotNet.Annotation.Enum;

namespace PaintDotNet.Annotation.FieldView
{
    /// <summary>
    /// Annotation FieldView ToolViewRectangleEx 长方形小细节调整版
    /// </summary>
    public class ToolViewRectangleEx : ToolObject
    {
        private static ViewRectangleEx rect;
        /// <summary>
        /// Holds 0 before anything is placed, then 1 or 2. The value is passed to CreatStep so the
        /// shape knows which stage a moved point belongs to.
        /// </summary>
        private static int _step; //计步器
        
        private enum EventType
        {
            Down,
            Up,
            Move
        }
        
        /// <summary>
        /// OnMouseDown 鼠标左键事件 出入口
        /// </summary>
        /// <param name="surfaceBox">surfaceBox布</param>
        /// <param name="e">鼠标事件参数</param>
        public static new void OnMouseDown(ISurfaceBox surfaceBox, System.Windows.Forms.MouseEventArgs e){
            WorkFlowCreat(surfaceBox, e, EventType.Down);
        }

        /// <summary>
        /// OnMouseMove 重载实现
        /// </summary>
        /// <param name="drawArea"></param>
        /// <param name="e">鼠标事件参数</param>
        public static new void OnMouseMove(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e)
        {
            // Moves reach WorkFlowCreat whatever the buttons, so the shape follows the pointer
            // between clicks without a drag. The refresh and the dirty flag happen on every move,
            // including at step 0.
            WorkFlowCreat(drawArea, e, EventType.Move);
            drawArea.Refresh();
            drawArea.GraphicsList.Dirty = true;
        }

        //回到默认状态
        private static void Done(ISurfaceBox drawArea){
            // Returns to the pointer tool and clears rect and _step, so the next left press with
            // this tool starts again at step 0.
            drawArea.ActiveTool = DrawToolType.Pointer;
            drawArea.GraphicsList.OnSelectChanged();
            drawArea.Refresh();
            rect = null;
            _step = 0;
        }
        
        private static void Cancel(ISurfaceBox drawArea){
            // Only the unfinished shape is removed; when nothing was placed, Cancel just resets
            // the state.
            if(rect != null){ drawArea.GraphicsList.RemoveObj(rect); }
            Done(drawArea);
        }
        
        private static void WorkFlowCreat(ISurfaceBox surfaceBox, System.Windows.Forms.MouseEventArgs e, EventType type)
        {
            Point p = Tool.GetEventPointInArea(surfaceBox, e.Location);   
            // After Cancel the counter is 0, and case 0 acts only on a left press, so a
            // right-button event does nothing more below.
            if(e.Button == MouseButtons.Right) Cancel(surfaceBox);
            switch (_step)
            {
                case 0:
                    if(e.Button == MouseButtons.Left && type == EventType.Down)
                    {
                        rect = new ViewRectangleEx(p);
                        rect.ISurfaceBox = surfaceBox;
                        rect.combineMode = surfaceBox.GetCombineMode();
                        AddNewObjectForView(surfaceBox, rect);                        
                        _step++;
                    }
                    break;
                case 1:
                    if(e.Button == MouseButtons.Left && type == EventType.Down)
                    {
                        _step++;
                    }
                    else if(type == EventType.Move)
                    {
                        // Example: rect created at (10,10), then the pointer moves to (60,40)
                        // during step 1, so CreatStep gets (60,40) and 1. Moves after the second
                        // press send 2.
                        rect.CreatStep(p, _step);
                    }
                    break;
                case 2:
                    if(e.Button == MouseButtons.Left && type == EventType.Down)
                    {   
                         // The third left press completes the shape. Done leaves rect in the
                         // graphics list and only drops the static reference.
                         Done(surfaceBox);
                    }
                    else if(type == EventType.Move)
                    {
                        rect.CreatStep(p, _step);
                    }
                    break;
            } 
                  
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
        }
    }
}
