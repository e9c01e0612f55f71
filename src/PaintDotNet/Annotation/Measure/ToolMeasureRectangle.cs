/*
 * Draws a rectangle measurement by a left-button drag. A press creates it from the click point and
 * the point one pixel past it, a move with the button held drags handle 2 of the first graphics
 * entry, and release ends it. The rectangle and a moved flag are static fields shared by every
 * surface. OnMouseMove sets the flag and OnMouseUp reads and clears it, so a release with no move
 * removes the new rectangle again. Removal matches by reference, so only the rectangle held in
 * newRectangle is taken out of the list.
 */
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Annotation.Geometry;

namespace PaintDotNet.Annotation.Measure
{
    public class ToolMeasureRectangle : ToolMeasureObject
    {
        #region Local Declares and char creation

        private static MeasureRectangle newRectangle = null;

        /// <summary>
        /// Set by a left-button move, then read and cleared on left release.
        /// </summary>
        private static bool moved = false;


        #endregion

        #region private Methods
        #endregion

        #region Public methods
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {

            // Double clicks fall to the else branch even with the left button.
            if (e.Button == MouseButtons.Left && e.Clicks != 2)
            {
                Point mouseDownPoint = Tool.GetEventPointInArea(drawArea, e.Location);
                newRectangle = new MeasureRectangle(drawArea, new Point(mouseDownPoint.X, mouseDownPoint.Y),
                    new Point(mouseDownPoint.X + 1, mouseDownPoint.Y + 1), true);
                newRectangle.ISurfaceBox = drawArea;
                AddNewObject(drawArea, newRectangle);
            }
            else
            {
                if (newRectangle != null)
                {
                    // Only a double click removes the held rectangle; a right single click just
                    // ends drawing and keeps it.
                    if (e.Clicks == 2)
                    {

                        for (int i = 0; i < drawArea.GraphicsList.Count; i++)
                        {
                            // Matching by reference removes exactly this rectangle, not another
                            // object of the same type.
                            if (object.ReferenceEquals(drawArea.GraphicsList[i], newRectangle))
                            {
                                drawArea.GraphicsList.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }

                // The reference is kept; only the next press or beginWithNewObject replaces it.
                if (!drawArea.ContinuousDrawingMeasure())
                {
                    drawArea.ActiveTool = DrawToolType.Pointer;
                }
            }
        }
        #endregion

        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {

            // Moves without the left button held leave the rectangle unchanged.
            if (e.Button == MouseButtons.Left)
            {

                Point point2 = Tool.GetEventPointInArea(drawArea, e.Location);
                if (e.Button == MouseButtons.Left)
                {
                    if (newRectangle != null)
                        newRectangle.moved = true;
                    moved = true;
                    if (drawArea.GraphicsList[0] != null)
                    {


                        // Acts on GraphicsList[0] rather than on newRectangle.
                        drawArea.GraphicsList[0].MoveHandleTo(point2, 2);
                        drawArea.Refresh();

                        drawArea.GraphicsList.Dirty = true;



                    }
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
                    if (newRectangle != null)
                    {
                        for (int i = 0; i < drawArea.GraphicsList.Count; i++)
                        {
                            if (object.ReferenceEquals(drawArea.GraphicsList[i], newRectangle))
                            {
                                drawArea.GraphicsList.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }
                // Cleared on every left release, so the next press starts unmoved.
                moved = false;
                if (newRectangle != null)
                {
                    newRectangle.pointChange = false;
                    newRectangle.mouseUpPointChange = false;
                }
                // Returns to the pointer tool unless continuous drawing is on; this happens before
                // OnMouseUpTwo runs.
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
        /// Forgets the current rectangle; moved and GraphicsList are left unchanged.
        /// </summary>
        public static void beginWithNewObject()
        {
            newRectangle = null;

        }




    }
}
