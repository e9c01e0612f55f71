/*
 * Drag handling that sends an ellipse's box to the surface's BinaryConnectionOval. A press with
 * any button creates a 1 by 1 DrawBinaryConnectionOval at the pointer and adds it to the surface.
 * Left-button moves drag handle 5 of GraphicsList[0]. The release passes drawObject.Rectangle,
 * removes the preview, and may switch back to Pointer.
 */
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet.Annotation;
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Annotation.Other;

namespace PaintDotNet.Annotation.Other
{
    #region 椭圆
    public class ToolBinaryConnectionOval : ToolObject
    {
        /// <summary>
        /// Static, so one in-progress ellipse is shared across surfaces; each press replaces it.
        /// </summary>
        private static DrawBinaryConnectionOval drawObject;

        public static new void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            Point eventLocation = GetEventPointInArea(drawArea, e.Location);
            drawObject = new DrawBinaryConnectionOval(drawArea, eventLocation.X, eventLocation.Y, 1, 1);
            drawObject.ISurfaceBox = drawArea;
            AddNewObject(drawArea, drawObject);
        }

        public static new void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
            Point p = GetEventPointInArea(drawArea, e.Location);
            if (e.Button == MouseButtons.Left)
            {
                // Handle 5 is the bottom-right handle in the MoveHandleTo versions shown, so the
                // press point stays as the fixed corner.
                drawArea.GraphicsList[0].MoveHandleTo(p, 5);
                drawArea.Refresh();
                drawArea.GraphicsList.Dirty = true;
            }
        }

        public static new void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
            // Runs only correctly after OnMouseDown has set drawObject. The rectangle goes over as
            // stored, not normalized.
            drawArea.BinaryConnectionOval(drawObject.Rectangle);
            RemoveOldObject(drawArea, drawObject);
            if (drawArea.ContinuousBinaryAction() == false)
            {
                drawArea.ActiveTool = DrawToolType.Pointer;
            }
            OnMouseUpTwo(drawArea, e);
        }

        public static new void OnMouseClick(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }

        public static new void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, MouseEventArgs e)
        {
        }

        public static new void OnDelKeyDown(ISurfaceBox surfacebox, MouseEventArgs e)
        {
        }

        public static new void OnDel2KeyDown(ISurfaceBox surfacebox, MouseEventArgs e)
        {
        }

        public static void beginWithNewObject()
        {
            drawObject = null;
        }
    }
    #endregion
}
