/*
 * Builds a four-point arc measurement from successive left clicks. The shape in progress and the
 * click count are kept in static fields shared by every surface. OnMouseDown creates the shape on
 * the first click and commits one point per click. OnMouseMove keeps a trailing preview point at
 * index clickCount, which the next click fixes in place. The fourth click finishes the shape, and
 * a right click or a double click ends it early, removing it when too few points were placed.
 */
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Annotation.Geometry;

namespace PaintDotNet.Annotation.Measure
{
	public class ToolMeasurePointArcSize : ToolMeasureObject
	{
		#region Local Declares and char creation

		/// <summary>
		/// Shape being built; it is null between shapes, so the next first click creates a new one.
		/// </summary>
		private static MeasurePointArcSize measurePointArcSize = null;

        /// <summary>
        /// Left clicks placed on the current shape. It never stays at 4, because it is reset to 0
        /// on the fourth click and whenever drawing is cancelled.
        /// </summary>
        private static int clickCount = 0;
		#endregion

		#region private Methods
		#endregion

		#region Public methods
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            // A double click has Clicks == 2, so it falls to the cancel branch even with the left
            // button.
            if (e.Button == MouseButtons.Left && e.Clicks != 2)
            {
                ++clickCount;
                //If clickCount is 1, it is the center point
                if (clickCount == 1)
                {
                    //Create a new angle indicates

                    Point mouseDownPoint = Tool.GetEventPointInArea(drawArea, e.Location);
                    if (measurePointArcSize == null)
                    {
                        measurePointArcSize = new MeasurePointArcSize(drawArea, mouseDownPoint.X, mouseDownPoint.Y, true);
                        measurePointArcSize.ISurfaceBox = drawArea;
                        AddNewObject(drawArea, measurePointArcSize);
                    }
                }
                // A click only adds a point when no mouse move has already supplied one. After
                // click 1 and a move, pointArray holds 2 entries, so click 2 adds nothing and the
                // previewed point becomes the committed one; with no move it holds 1 and the click
                // point is appended.
                if (clickCount > 1 && measurePointArcSize != null && measurePointArcSize.pointArray.Count < clickCount)
                    measurePointArcSize.setNextPoint(Tool.GetEventPointInArea(drawArea, e.Location));
                //The fourth click completes the shape.
                if (clickCount == 4)
                {
                    // State is cleared before OnMouseUpTwo, so the next left click starts a new
                    // shape.
                    measurePointArcSize.pointChange = false;
                    clickCount = 0;
                    measurePointArcSize = null;
                    OnMouseUpTwo(drawArea, e);
                    if (!drawArea.ContinuousDrawingMeasure())
                        drawArea.ActiveTool = DrawToolType.Pointer;
                }
            }
            else
            {
                if (measurePointArcSize != null)
                {
                    // A right single click removes the shape only after one or two clicks; after
                    // three it is kept. A double click always removes an unfinished shape, because
                    // clickCount is reset before it could reach 4 here.
                    if ((e.Clicks == 1 && clickCount < 3 && clickCount > 0) || 
                        (e.Clicks == 2 && clickCount < 4))
                    {
                        // Removes the first list entry with the same drawToolType, then stops.
                        for (int i = 0; i < drawArea.GraphicsList.Count; i++)
                        {
                            if (drawArea.GraphicsList[i].drawToolType == measurePointArcSize.drawToolType)
                            {
                                drawArea.GraphicsList.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }
                // State is reset whether or not the shape was removed.
                if (measurePointArcSize != null)
                    measurePointArcSize.pointChange = false;
                clickCount = 0;
                measurePointArcSize = null;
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
            if (measurePointArcSize != null)
            {
                // Index clickCount holds the preview point: the first move after a click appends
                // it and later moves overwrite it. Example: after click 1 pointArray is [c]; a
                // move appends m to give [c, m]; a second move replaces m.
                if (clickCount < 4)
                {
                    if (drawArea.GraphicsList[0] != null)
                    {
                        if (clickCount == 1)
                        {
                            if (measurePointArcSize.pointArray.Count == 1)
                                measurePointArcSize.setNextPoint(point2);
                            else
                                measurePointArcSize.pointArray[1] = point2;
                        }

                        if (clickCount == 2)
                        {
                            if (measurePointArcSize.pointArray.Count == 2)
                                measurePointArcSize.setNextPoint(point2);
                            else
                                measurePointArcSize.pointArray[2] = point2;
                        }

                        if (clickCount == 3)
                        {
                            if (measurePointArcSize.pointArray.Count == 3)
                                measurePointArcSize.setNextPoint(point2);
                            else
                                measurePointArcSize.pointArray[3] = point2;
                        }

                        // Repaints, then marks the list changed, so the preview follows the
                        // cursor.
                        drawArea.Refresh();
                        drawArea.GraphicsList.Dirty = true;
                        
                        
                    }

                }

            }

        }

        /// <summary>
        /// Release and click handlers do nothing; all points are placed on mouse down and mouse
        /// move.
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
        /// Forgets the shape in progress and restarts counting; the shape stays in GraphicsList.
        /// </summary>
        public static void beginWithNewObject()
        {
            measurePointArcSize = null;
            clickCount = 0;
        }
    }
}
