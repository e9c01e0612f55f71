/*
 * Drag handling for a rectangle passed to the surface's add-rectangle action. OnMouseDown creates
 * a 1 by 1 DrawBinaryAddRectangle at the press point and adds it to the surface. While the left
 * button is held, OnMouseMove drags handle 5 of GraphicsList[0]. OnMouseUp hands the rectangle
 * through GetNormalizedRectangle to BinaryActionAddRectangle, removes the preview, and may switch
 * back to Pointer.
 */
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet.Annotation;
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Annotation.Other;


namespace PaintDotNet.Annotation.Other
{
    public class ToolBinaryAddRectangle : ToolObject
    {
        private static DrawBinaryAddRectangle drawObject;

        public static new void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            // A press with any button starts a new rectangle, replacing the previous drawObject
            // reference.
            Point eventLocation = GetEventPointInArea(drawArea, e.Location);
            drawObject = new DrawBinaryAddRectangle(drawArea, eventLocation.X, eventLocation.Y, 1, 1);
            drawObject.ISurfaceBox = drawArea;
            AddNewObject(drawArea, drawObject);
        }

        public static new void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
            Point p = GetEventPointInArea(drawArea, e.Location);
            if (e.Button == MouseButtons.Left)
            {
                // In the MoveHandleTo versions shown, handle 5 changes right and bottom, so the
                // press point stays fixed as the opposite corner. This acts on index 0 of
                // GraphicsList, not on drawObject directly.
                drawArea.GraphicsList[0].MoveHandleTo(p, 5);
                drawArea.Refresh();
                drawArea.GraphicsList.Dirty = true;
            }
        }

        public static new void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {

            // Must follow OnMouseDown, since drawObject is null before the first press. Unlike the
            // choice, connection and split tools, this one passes the box through
            // GetNormalizedRectangle before handing it over.
            drawArea.BinaryActionAddRectangle(DrawObject.GetNormalizedRectangle(drawObject.Rectangle));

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

}
