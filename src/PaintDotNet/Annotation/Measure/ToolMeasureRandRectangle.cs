/*
 * Builds a rectangle measurement over three left clicks, with the shape in progress and the click
 * count held in static fields shared by every surface. The first click creates the shape from the
 * click point and the point one pixel past it on both axes. OnMouseMove then drags handle 2 after
 * the first click and handle 3 after the second, and the third click finishes the shape. A right
 * click or a double click ends drawing and removes the shape when too few clicks were placed.
 */
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Annotation.Geometry;

namespace PaintDotNet.Annotation.Measure
{
	public class ToolMeasureRandRectangle : ToolMeasureObject
	{
		#region Local Declares and char creation

		private static MeasureRandRectangle newRandRectangle = null;

		/// <summary>
		/// 1 after the first click and 2 after the second; it returns to 0 on the third click or a
		/// cancel.
		/// </summary>
		private static int clickCount = 0;

		#endregion

		#region private Methods
		#endregion

		#region Public methods
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.Clicks != 2)
            {
                Point mouseDownPoint = Tool.GetEventPointInArea(drawArea, e.Location);
                if (newRandRectangle == null)
                {
                    newRandRectangle = new MeasureRandRectangle(drawArea, mouseDownPoint.X, mouseDownPoint.Y,
                        mouseDownPoint.X + 1, mouseDownPoint.Y + 1, true);
                    newRandRectangle.ISurfaceBox = drawArea;
                    AddNewObject(drawArea, newRandRectangle);
                    // Counts the creating click, so that OnMouseMove starts dragging handle 2.
                    clickCount++;
                }
                else
                {
                    clickCount++;
                    // The third click commits the shape; clearing the static fields makes the next
                    // click create a new one.
                    if (clickCount == 3)
                    {
                        newRandRectangle.pointChange = false;
                        clickCount = 0;
                        newRandRectangle = null;
                        OnMouseUpTwo(drawArea, e);
                        if (!drawArea.ContinuousDrawingMeasure())
                            drawArea.ActiveTool = DrawToolType.Pointer;
                    }

                }

            }
            else
            {
                if (newRandRectangle != null)
                {
                    // A double click always removes an unfinished shape, since clickCount is reset
                    // on reaching 3. Example: after one click, the first half of a double click
                    // raises the count to 2, and the second half removes the shape. A right click
                    // removes it only after one click; after two it is kept.
                    if ((e.Clicks == 1 && clickCount == 1) ||
                        (e.Clicks == 2 && clickCount < 3))
                    {
                        // Removes the first list entry with the same drawToolType, then stops.
                        for (int i = 0; i < drawArea.GraphicsList.Count; i++)
                        {
                            if (drawArea.GraphicsList[i].drawToolType == newRandRectangle.drawToolType)
                            {
                                drawArea.GraphicsList.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }
                if (newRandRectangle != null)
                    newRandRectangle.pointChange = false;
                clickCount = 0;
                newRandRectangle = null;
                OnMouseUpTwo(drawArea, e);
                if (!drawArea.ContinuousDrawingMeasure())
                {
                    drawArea.ActiveTool = DrawToolType.Pointer;

                }
            }
        }
		#endregion

        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
            Point point2 = Tool.GetEventPointInArea(drawArea, e.Location);
            // Works on GraphicsList[0], not on newRandRectangle, and runs even when no shape is in
            // progress; with clickCount 0 it only repaints.
            if (drawArea.GraphicsList[0] != null)
            {
                if (clickCount == 1)
                {
                    // Handle 2 follows the cursor until the second click, then handle 3 until the
                    // third.
                    drawArea.GraphicsList[0].MoveHandleTo(point2, 2);
                }
                else if (clickCount == 2)
                {
                    drawArea.GraphicsList[0].MoveHandleTo(point2, 3);
                }
                drawArea.Refresh();
                drawArea.GraphicsList.Dirty = true;
            }
        }

        /// <summary>
        /// These handlers do nothing; the shape is built from mouse downs and moves.
        /// </summary>
        public static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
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
        /// Clears the in-progress shape and count; GraphicsList is not changed.
        /// </summary>
        public static void beginWithNewObject()
        {
            newRandRectangle = null;
            clickCount = 0;

        }


    }
}
