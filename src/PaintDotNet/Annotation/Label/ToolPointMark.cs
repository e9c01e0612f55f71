/*
 * Places a point mark at the left-button press location, converted with GetEventPointInArea, and
 * adds it to the surface; any other button switches to the Pointer tool. Every release calls
 * OnMouseUpTwo whatever the button, and the other handlers are empty.
 */
namespace PaintDotNet.Annotation.Label
{
    using System.Drawing;
    using System.Windows.Forms;
    using PaintDotNet;
    using PaintDotNet.Annotation.Enum;

    public class ToolPointMark : ToolObject
    {
        static Cursor cursor = new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationEllipse.cur"));

        #region 框架

        public new static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            // Only the left button creates a mark; right or middle presses return the surface to
            // Pointer.
            if (e.Button == MouseButtons.Left)
            {
                Point point = GetEventPointInArea(drawArea, e.Location);
                DrawPointMark newPointMark = new DrawPointMark(drawArea, point.X, point.Y);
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
            // Runs for every button, so it also follows a press that only switched to Pointer.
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
