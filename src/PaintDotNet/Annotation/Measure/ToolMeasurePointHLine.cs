/*
 * Builds a three-point measurement line from mouse events on a drawing surface. OnMouseDown
 * creates the object on the first left click, counts clicks and finishes the shape on the third.
 * OnMouseMove keeps the next point under the mouse, and a right click or double-click ends or
 * cancels the line. Both static fields are shared by every handler, so one line is pending at a
 * time, and beginWithNewObject resets them.
 */
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Annotation.Geometry;

namespace PaintDotNet.Annotation.Measure
{
	/// <summary>
	/// Horizontal-line tool finished on the third click. The second point shares the first point's
	/// Y, and the third point is free.
	/// </summary>
	public class ToolMeasurePointHLine : ToolMeasureObject
	{
		#region Local Declares and char creation

		private static MeasurePointHLine newPLine = null;

		/// <summary>
		/// Holds 0, 1 or 2 between events. It reaches 3 only inside the click that finishes the
		/// line.
		/// </summary>
		private static int clickCount = 0;
		#endregion

		#region private Methods
		#endregion

		#region Public methods
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            // A left double-click has Clicks == 2 and goes to the else branch with the other
            // buttons, ending the line instead of adding a point.
            if (e.Button == MouseButtons.Left && e.Clicks != 2)
            {
                ++clickCount;
                Point mouseDownPoint = Tool.GetEventPointInArea(drawArea, e.Location);
                // The object is created only on the first click. Later clicks add a point only
                // through the mouse-move preview.
                if (newPLine == null)
                {
                    newPLine = new MeasurePointHLine(drawArea, mouseDownPoint.X, mouseDownPoint.Y, true);
                    newPLine.ISurfaceBox = drawArea;
                    AddNewObject(drawArea, newPLine);

                }
                else if (newPLine.pointArray.Count < clickCount)
                    newPLine.setNextPoint(mouseDownPoint);
                // If the mouse moved after the second click, index 2 already holds the preview, so
                // the third click keeps that point as the last one.
                drawArea.Refresh();
                
                //The third click completes the shape.
                if (clickCount == 3)
                {
                    // The fields are cleared before OnMouseUpTwo so the next left click starts a
                    // new line. The finished object stays in GraphicsList.
                    newPLine.pointChange = false;
                    clickCount = 0;
                    newPLine = null;
                    OnMouseUpTwo(drawArea, e);
                    if (!drawArea.ContinuousDrawingMeasure())
                        drawArea.ActiveTool = DrawToolType.Pointer;
                }

            }
            else
            {
                if (newPLine != null)
                {
                    // A single right click cancels only before the second point is fixed. A
                    // double-click cancels at any count below 3.
                    if ((e.Clicks == 1 && clickCount == 1) ||
                        (e.Clicks == 2 && clickCount < 3))
                    {
                        // Removes the first entry of the same tool type, which may not be the line
                        // being drawn if the list holds others of that type.
                        for (int i = 0; i < drawArea.GraphicsList.Count; i++)
                        {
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
                // Runs whether or not the line was removed, so any right click or double-click
                // ends the pending line.
                clickCount = 0;
                newPLine = null;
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
            if (newPLine != null)
            {
                if (clickCount < 3)
                {
                    if (drawArea.GraphicsList[0] != null)
                    {
                        // Example: a start at (10, 20) and the mouse at (55, 80) give preview
                        // point 1 = (55, 20). The (int) cast drops any fraction of the stored Y.
                        if (clickCount == 1)
                        {
                            // The Y value is taken from pointArray[0], so the first segment stays
                            // horizontal whatever the mouse's vertical position.
                            if (newPLine.pointArray.Count == 1)
                                newPLine.setNextPoint(new Point(point2.X, (int)newPLine.pointArray[0].Y));
                            else
                                newPLine.pointArray[1] = new Point(point2.X, (int)newPLine.pointArray[0].Y);
                        }


                        // The first move after the second click appends index 2 and later moves
                        // overwrite it, with no constraint on either coordinate.
                        if (clickCount == 2)
                        {
                            if (newPLine.pointArray.Count == 2)
                                newPLine.setNextPoint(point2);
                            else
                                newPLine.pointArray[2] = point2;
                        }

                        drawArea.Refresh();
                        drawArea.GraphicsList.Dirty = true;

                    }

                }

            }
        }

        /// <summary>
        /// Releases do nothing for this tool.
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
        /// Clears the in-progress state without touching GraphicsList.
        /// </summary>
        public static void beginWithNewObject()
        {
            // With newPLine null, the next left click creates a fresh object.
            newPLine = null;
            clickCount = 0;
        }
    }
}
