/*
 * Creates a gain-number annotation on a press of any mouse button and completes it at once through
 * OnMouseUpTwo, so one click places it; every other handler here does nothing. The cursor is
 * loaded from an embedded resource when the type is initialized.
 */
namespace PaintDotNet.Annotation.Label
{
    using System.Windows.Forms;
    using PaintDotNet;
    using PaintDotNet.Annotation.Enum;

    public class ToolGainNumber : ToolObject
    {
        static Cursor cursor = new Cursor(PdnResources.GetResourceStream("Cursors.AnnotationLine.cur"));

        #region 框架

        /// <summary>
        /// The object is added before OnMouseUpTwo runs, which finishes the placement within the
        /// same press.
        /// </summary>
        public new static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            DrawGainNumber newObject = new DrawGainNumber(drawArea);
            newObject.ISurfaceBox = drawArea;

            ToolObject.AddNewObject(drawArea, newObject);
            ToolObject.OnMouseUpTwo(drawArea, e);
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
