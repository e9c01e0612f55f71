/*
 * Draws a square measurement by a left-button drag. Pressing creates it, moving with the button
 * held drags handle 2 of the first graphics entry, and releasing ends it. The shape and a moved
 * flag live in static fields shared by every surface. OnMouseMove sets the flag and OnMouseUp
 * reads and clears it, so a press and release with no move in between removes the shape again. A
 * right click only drops the shape reference and may return to the pointer tool.
 */
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Annotation.Geometry;

namespace PaintDotNet.Annotation.Measure
{
    public class ToolMeasureRandSquare : ToolMeasureObject
    {
        #region Local Declares and char creation

        private static MeasureRandSquare newRandSquare = null;

        /// <summary>
        /// Becomes true once a left-button move follows the press, and is cleared on every left
        /// release.
        /// </summary>
        private static bool moved = false;


        #endregion

        #region private Methods
        #endregion

        #region Public methods
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.Clicks != 2)
            {
                Point mouseDownPoint = Tool.GetEventPointInArea(drawArea, e.Location);

                // Every left press starts a new square, from the click point and the point one
                // pixel past it, replacing any earlier reference.
                newRandSquare = new MeasureRandSquare(drawArea, mouseDownPoint.X, mouseDownPoint.Y,
                    mouseDownPoint.X + 1, mouseDownPoint.Y + 1, true);
                newRandSquare.ISurfaceBox = drawArea;
                AddNewObject(drawArea, newRandSquare);
            }

            else//right click
            {
                // Drops the reference only; nothing is removed from GraphicsList.
                newRandSquare = null;
                if (!drawArea.ContinuousDrawingMeasure())
                {
                    drawArea.ActiveTool = DrawToolType.Pointer;

                }
            }
        }
        #endregion

        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Both the shape's own moved flag and the static one are set.
                if (newRandSquare != null)
                    newRandSquare.moved = true;
                moved = true;
                Point point = Tool.GetEventPointInArea(drawArea, e.Location);
                if (newRandSquare != null && drawArea.GraphicsList[0] != null)
                {
                    // Acts on GraphicsList[0] rather than on newRandSquare, and only while a shape
                    // exists.
                    drawArea.GraphicsList[0].MoveHandleTo(point, 2);
                    drawArea.Refresh();
                    drawArea.GraphicsList.Dirty = true;
                }
            }
        }

        public static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (!moved)
                {
                    // If the mouse was not moved then the click is supposed a 'dot' then delete the line
                    if (newRandSquare != null)
                    {
                        for (int i = 0; i < drawArea.GraphicsList.Count; i++)
                        {
                            // Removes the first list entry with the same drawToolType, then stops.
                            if (drawArea.GraphicsList[i].drawToolType == newRandSquare.drawToolType)
                            {
                                drawArea.GraphicsList.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }
                // Cleared so that a later press with no drag is again treated as a dot.
                moved = false;
                if (newRandSquare != null)
                {
                    newRandSquare.pointChange = false;
                    newRandSquare.mouseUpPointChange = false;
                }
                // The shape reference is kept after release; the next press or beginWithNewObject
                // replaces it.
                if (!drawArea.ContinuousDrawingMeasure())
                    drawArea.ActiveTool = DrawToolType.Pointer;
                OnMouseUpTwo(drawArea, e);
            }
        }

        public static void OnMouseClick(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }

        public static void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, MouseEventArgs e)
        {
        }

        public static void OnDelKeyDown(ISurfaceBox surfacebox, MouseEventArgs e)
        {
        }

        public static void OnDel2KeyDown(ISurfaceBox surfacebox, MouseEventArgs e)
        {

        }
        /// <summary>
        /// Forgets the current square; the moved flag and GraphicsList are left unchanged.
        /// </summary>
        public static void beginWithNewObject()
        {
            newRandSquare = null;

        }




    }
}
