/*
 * Adds a watermark object on any mouse press, then moves the current selection to the back of the
 * graphics list and redraws. No mouse position is read and the remaining handlers are empty.
 */
namespace PaintDotNet.Annotation.Label
{
    using System.Windows.Forms;
    using PaintDotNet;
    using PaintDotNet.Annotation.Enum;

    public class ToolWaterMark : ToolObject
    {
        static Cursor cursor = new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationLine.cur"));

        #region 框架

        public new static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            DrawWaterMark newObject = new DrawWaterMark(drawArea);
            newObject.ISurfaceBox = drawArea;
            ToolObject.AddNewObject(drawArea, newObject);
            // This must follow AddNewObject; it reorders whatever the graphics list holds as
            // selected at that moment.
            drawArea.GraphicsList.MoveSelectionToBack();
            drawArea.Refresh();
        }

        public new static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }

        public new static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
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
