/*
 * Builds a multi-point measurement line from mouse events on a drawing surface. OnMouseDown
 * creates the object on the first left click and counts later clicks. OnMouseMove moves the point
 * at index clickCount with the mouse, and OnMouseUp reserves rectangles after each release. A
 * right click or double-click ends the shape. The two static fields carry this state between
 * handlers, and beginWithNewObject resets them.
 */
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Annotation.Geometry;

namespace PaintDotNet.Annotation.Measure
{
	/// <summary>
	/// Multi-parallel-line tool. The second point keeps the first point's X, and every later click
	/// adds a point that follows the mouse.
	/// </summary>
	public class ToolMeasureHMulParallelLine : ToolMeasureObject
	{
		#region Local Declares and char creation

		private static MeasureHMulParallelLine newPLine = null;

		/// <summary>
		/// Number of left clicks on the pending shape. OnMouseMove uses it as the index of the
		/// point that follows the mouse.
		/// </summary>
		private static int clickCount = 0;
		#endregion

		#region private Methods
		#endregion

		#region Public methods
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            // A left double-click has Clicks == 2, so it goes to the else branch with the other
            // buttons and ends the shape instead of counting a click.
            if (e.Button == MouseButtons.Left && e.Clicks != 2)
            {
                ++clickCount;

                Point mouseDownPoint = Tool.GetEventPointInArea(drawArea, e.Location);
                // Later clicks only raise clickCount, which makes the next move in OnMouseMove
                // start a new point instead of moving the last one.
                if (newPLine == null)
                {
                    newPLine = new MeasureHMulParallelLine(drawArea, mouseDownPoint.X, mouseDownPoint.Y, true);
                    newPLine.ISurfaceBox = drawArea;
                    AddNewObject(drawArea, newPLine);
                    // Six empty rectangles are reserved on creation. OnMouseUp adds six more after
                    // every release.
                    for (int i = 0; i < 6; i++)
                    {
                        newPLine.RectangleFList.Add(new RectangleF());
                    }

                }
                drawArea.Refresh();
            }

            else
            {
                if (newPLine != null)
                {
                    // Example: a double-click right after the first click also counts its first
                    // press, so clickCount is 2 and the shape is removed. With three or more
                    // clicks it stays.
                    if ((e.Clicks == 1 && clickCount == 1) ||
                        (e.Clicks == 2 && clickCount < 3))
                    {
                        for (int i = 0; i < drawArea.GraphicsList.Count; i++)
                        {
                            // Removes the first entry of the same tool type, which may not be the
                            // shape in progress if the list holds others of that type.
                            if (drawArea.GraphicsList[i].drawToolType == newPLine.drawToolType)
                            {
                                drawArea.GraphicsList.RemoveAt(i);
                                break;
                            }
                        }
                    }


                }
                if (newPLine != null)
                    newPLine.pointChange = false;
                // The fields are cleared before OnMouseUpTwo so the next left click starts a new
                // shape.
                clickCount = 0;
                newPLine = null;
                OnMouseUpTwo(drawArea, e);
                if (!drawArea.ContinuousDrawingMeasure())
                    drawArea.ActiveTool = DrawToolType.Pointer;
            }
        }
		#endregion

        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {

            Point point2 = Tool.GetEventPointInArea(drawArea, e.Location);
            if (newPLine != null)
            {

                if (drawArea.GraphicsList[0] != null)
                {
                    if (clickCount == 1)
                    {
                        // X is locked to pointArray[0], so the first segment is always vertical in
                        // screen terms.
                        if (newPLine.pointArray.Count == 1)
                            newPLine.setNextPoint(new PointF(newPLine.pointArray[0].X, point2.Y));
                        else
                            newPLine.pointArray[1] = new PointF(newPLine.pointArray[0].X, point2.Y);
                    }


                    // Example: after the second click the list holds points 0 and 1, so the first
                    // move appends index 2 and later moves overwrite it.
                    if (clickCount > 1)
                    {
                        // A click with no move since the one before repeats the last point.
                        while (newPLine.pointArray.Count < clickCount)
                            newPLine.pointArray.Add(newPLine.pointArray[newPLine.pointArray.Count - 1]);
                        if (newPLine.pointArray.Count == clickCount)
                            newPLine.setNextPoint(point2);
                        else
                            newPLine.pointArray[clickCount] = point2;
                    }

                    drawArea.Refresh();
                    drawArea.GraphicsList.Dirty = true;

                }

            }
        }

        /// <summary>
        /// Runs on every mouse up while a shape is pending, so RectangleFList grows by six per
        /// click.
        /// </summary>
        public static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
            // Example: after three left clicks the list holds 6 + 3 × 6 = 24 rectangles. The
            // release of an ending click adds none, since OnMouseDown has already set newPLine to
            // null.
            if (newPLine != null)
            {
                for(int i=0;i<6;i++)
                    newPLine.RectangleFList.Add(new RectangleF());
            }
        }

        public static void OnMouseClick(ISurfaceBox surfacebox, MouseEventArgs e)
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
        /// Drops the pending reference without removing the object from GraphicsList.
        /// </summary>
        public static void beginWithNewObject()
        {
            newPLine = null;
            clickCount = 0;
        }
    }
}
