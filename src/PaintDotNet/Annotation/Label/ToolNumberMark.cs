/*
 * Places a numbered point mark where the left button is pressed, converting the location with
 * GetEventPointInArea and enabling canSetNum before adding it. Any other button switches the
 * surface to the Pointer tool instead. Every release calls OnMouseUpTwo whatever the button,
 * including a press that created nothing; the remaining handlers do nothing.
 */
namespace PaintDotNet.Annotation.Label
{
    using System.Drawing;
    using System.Windows.Forms;
    using PaintDotNet;
    using PaintDotNet.Annotation.Enum;
    
    public class ToolNumberMark : ToolObject
    {
        #region 框架

        public new static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point point = GetEventPointInArea(drawArea, e.Location);
                DrawNumberMark newPointMark = new DrawNumberMark(drawArea, point.X, point.Y);
                // canSetNum is set before the mark is added, so it is already in place when the
                // surface box receives the object.
                newPointMark.canSetNum = true;
                newPointMark.ISurfaceBox = drawArea;
                ToolObject.AddNewObject(drawArea, newPointMark);
            }
            else
            {
                drawArea.ActiveTool = DrawToolType.Pointer;
            }
        }

        public new static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }

        public new static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
            ToolObject.OnMouseUpTwo(drawArea, e);
        }

        public new static void OnMouseClick(ISurfaceBox surfacebox, MouseEventArgs e)
        {
        }
        public new static void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, System.Windows.Forms.MouseEventArgs e)
        {
        }

        public new static void OnDelKeyDown(ISurfaceBox surfacebox, MouseEventArgs e)
        {
        }

        public new static void OnDel2KeyDown(ISurfaceBox surfacebox, MouseEventArgs e)
        {
        }

        public new static void beginWithNewObject()
        {
        }
        #endregion
    }
}
