/*
 * Adds a prestored ruler object on any mouse press and redraws at once; no mouse position is read,
 * OnMouseUpTwo is not called, and the other handlers do nothing.
 */
namespace PaintDotNet.Annotation.Label
{
    using System.Windows.Forms;
    using PaintDotNet;
    using PaintDotNet.Annotation.Enum;
    
    public class ToolPrestoredRuler : ToolObject
    {
        #region 框架

        public new static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            DrawPrestoredRuler newObject = new DrawPrestoredRuler(drawArea);
            newObject.ISurfaceBox = drawArea;
            // Refresh follows the add so the new ruler shows without waiting for another event.
            ToolObject.AddNewObject(drawArea, newObject);
            drawArea.Refresh();
        }

        public new static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }

        public new static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }

        public new static void OnMouseClick(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }

        public new static void beginWithNewObject()
        {
        }
        #endregion
    }
}
