/*
 * Builds a polygon measurement with any number of vertices, one per left click. The polygon in
 * progress and the click count are static fields shared by every surface. OnMouseDown creates the
 * polygon on the first click, and OnMouseMove keeps a trailing preview vertex at index clickCount
 * that the next click fixes in place. A right click or a double click ends the polygon and removes
 * it when it is too small.
 */
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Annotation.Geometry;

namespace PaintDotNet.Annotation.Measure
{
	public class ToolMeasurePolygon : ToolMeasureObject
	{
		#region Local Declares and char creation

		private static MeasurePolygon newPolygon = null;

		/// <summary>
		/// Left clicks on the current polygon. It has no upper limit and is reset only by a right
		/// click, a double click or beginWithNewObject.
		/// </summary>
		private static int clickCount = 0;
		#endregion

		#region private Methods
		#endregion

		#region Public methods
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            // Left single clicks never finish the polygon; only the branch below ends it.
            if (e.Button == MouseButtons.Left && e.Clicks != 2)
            {
                ++clickCount;
                Point mouseDownPoint = Tool.GetEventPointInArea(drawArea, e.Location);
                if (newPolygon == null)
                {
                    newPolygon = new MeasurePolygon(drawArea, mouseDownPoint.X, mouseDownPoint.Y, true);
                    newPolygon.ISurfaceBox = drawArea;
                    AddNewObject(drawArea, newPolygon);

                }
                drawArea.Refresh();
            }
            else
            {
                if (newPolygon != null)
                {
                    // The first half of a double click arrives as a left single click and raises
                    // clickCount. So one click then a double click gives clickCount 2 and removes
                    // the polygon, while two clicks then a double click gives 3 and keeps it. A
                    // right click removes it only after a single click.
                    if ((e.Clicks == 1 && clickCount == 1) ||
                        (e.Clicks == 2 && clickCount < 3))
                    {
                        // Removes the first list entry with the same drawToolType, then stops.
                        for (int i = 0; i < drawArea.GraphicsList.Count; i++)
                        {
                            if (drawArea.GraphicsList[i].drawToolType == newPolygon.drawToolType)
                            {
                                drawArea.GraphicsList.RemoveAt(i);
                                break;
                            }
                        }
                    }


                }
                if (newPolygon != null)
                    newPolygon.pointChange = false;
                clickCount = 0;
                newPolygon = null;
                OnMouseUpTwo(drawArea, e);
                if (!drawArea.ContinuousDrawingMeasure())
                    drawArea.ActiveTool = DrawToolType.Pointer;


            }
        }
		#endregion

        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
            Point point2 = Tool.GetEventPointInArea(drawArea, e.Location);
            if (newPolygon != null)
            {

                if (drawArea.GraphicsList[0] != null)
                {
                    // After the first click, the preview vertex is appended at index 1 and
                    // overwritten on later moves.
                    if (clickCount == 1)
                    {
                        if (newPolygon.pointArray.Count == 1)
                            newPolygon.setNextPoint(point2);
                        else
                            newPolygon.pointArray[1] = point2;
                    }
                    // Example: clicks at a and b with no move between leave [a] with clickCount 2.
                    // The padding gives [a, a], and the move appends the preview to give [a, a,
                    // m]; the click position b itself is never stored.
                    if (clickCount > 1)
                    {
                        // A click with no move since the one before repeats the last point.
                        while (newPolygon.pointArray.Count < clickCount)
                            newPolygon.pointArray.Add(newPolygon.pointArray[newPolygon.pointArray.Count - 1]);
                        if (newPolygon.pointArray.Count == clickCount)
                            newPolygon.setNextPoint(point2);
                        else
                            newPolygon.pointArray[clickCount] = point2;

                    }


                    // Repaints, then marks the list changed, so the preview follows the cursor.
                    drawArea.Refresh();
                    drawArea.GraphicsList.Dirty = true;
                }

            }
        }

        /// <summary>
        /// These handlers do nothing; vertices are placed on mouse down and mouse move.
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
        /// Clears the in-progress polygon and count; GraphicsList is left as it is.
        /// </summary>
        public static void beginWithNewObject()
        {
            newPolygon = null;
            clickCount = 0;
        }




    }
}
