/*
 * Draws a square measurement by a left-button drag. A press creates it from the click point and
 * the point one pixel past it, a move with the button held drags handle 2 of the first graphics
 * entry, and release ends it. The square and a moved flag are static fields shared by every
 * surface. OnMouseMove sets the flag and OnMouseUp reads and clears it. A right click or a double
 * click removes nothing and only returns to the pointer tool, unless continuous drawing is on.
 */
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Annotation.Geometry;

namespace PaintDotNet.Annotation.Measure
{
	public class ToolMeasureSquare : ToolMeasureObject
	{
		#region Local Declares and char creation

		private static MeasureSquare newSquare = null;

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

            // A double click has Clicks == 2, so it goes to the else branch.
            if (e.Button == MouseButtons.Left && e.Clicks != 2)
            {
                Point mouseDownPoint = Tool.GetEventPointInArea(drawArea, e.Location);
                newSquare = new MeasureSquare(drawArea, new Point(mouseDownPoint.X, mouseDownPoint.Y),
                    new Point(mouseDownPoint.X + 1, mouseDownPoint.Y + 1), true);
                newSquare.ISurfaceBox = drawArea;
                AddNewObject(drawArea, newSquare);
            }

            else
            {

                // The square reference is kept; the next press or beginWithNewObject replaces it.
                if (!drawArea.ContinuousDrawingMeasure())
                {
                    drawArea.ActiveTool = DrawToolType.Pointer;
                }
            }
        }
		#endregion

        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
            // Moves without the left button held leave the square unchanged.
            if (e.Button == MouseButtons.Left)
            {

                if (newSquare != null)
                    newSquare.moved = true;
                moved = true;
                Point point2 = Tool.GetEventPointInArea(drawArea, e.Location);
                if (e.Button == MouseButtons.Left)
                {
                    if (drawArea.GraphicsList[0] != null)
                    {
                        // Acts on GraphicsList[0] rather than on newSquare, and runs even if
                        // newSquare is null.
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
                    if (newSquare != null)
                    {
                        // A click with no movement removes the square it added, then the shared
                        // cleanup runs.
                        for (int i = 0; i < drawArea.GraphicsList.Count; i++)
                        {
                            // Matching by reference removes exactly this square, not another
                            // object of the same type.
                            if (object.ReferenceEquals(drawArea.GraphicsList[i], newSquare))
                            {
                                drawArea.GraphicsList.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }
                // Cleared on every left release, so the next press starts unmoved.
                moved = false;
                if (newSquare != null)
                {
                    newSquare.pointChange = false;
                    newSquare.mouseUpPointChange = false;
                }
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
        /// Forgets the current square; moved and GraphicsList are left unchanged.
        /// </summary>
        public static void beginWithNewObject()
        {
            newSquare = null;

        }




    }
}
