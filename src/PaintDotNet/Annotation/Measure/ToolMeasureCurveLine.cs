/*
 * Builds a curve-line measurement on an ISurfaceBox from successive left clicks, and ends it on a
 * double-click or a press of another button. Two static fields hold all state, shared by every
 * call: the object being drawn and the number of left presses since it began. OnMouseDown creates
 * and registers the object on the first press and counts the later ones. OnMouseMove keeps the
 * point at index clickCount on the cursor, so each press freezes the point where the cursor last
 * was. The ending branch of OnMouseDown and beginWithNewObject both clear the state, so the next
 * left press starts a new object.
 */
using System;

namespace PaintDotNet.Annotation.Measure
{
    public class ToolMeasureCurveLine : ToolMeasureObject
    {
        /// <summary>
        /// Object under construction; null between objects, which is what makes the next left press
        /// create a new one.
        /// </summary>
        static MeasureCurveLine newCurveLine = null;
        /// <summary>
        /// Left presses with Clicks other than 2 since the object began; it also selects which
        /// pointArray index OnMouseMove moves.
        /// </summary>
        static int clickCount = 0;
        public static new void OnMouseDown(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e)
        {
            // A double-click raises two MouseDown events, the first with Clicks 1 and the second
            // with Clicks 2, so the first press of a double-click is still counted here and only
            // the second one reaches the ending branch.
            if (e.Button == System.Windows.Forms.MouseButtons.Left && e.Clicks != 2)
            {
                clickCount++;
                System.Drawing.Point eventPoint = GetEventPointInArea(drawArea, e.Location);
                // Only the first press creates the object; later presses add no point here,
                // because OnMouseMove has already placed one at the cursor.
                if (newCurveLine == null)
                {
                    newCurveLine = new MeasureCurveLine(drawArea, eventPoint.X, eventPoint.Y, true);
                    newCurveLine.ISurfaceBox = drawArea;
                    AddNewObject(drawArea, newCurveLine);


                }
                drawArea.Refresh();
            }
            else
            {
                //這裡要檢查目前的線段是否為孤立點,是的話刪除物件
                if (newCurveLine != null)
                {
                    // clickCount 1 at the second press of a double-click means the double-click
                    // was the only input, so the curve holds a single point; the first
                    // GraphicsList entry with this object's drawToolType is removed.
                    if (e.Clicks == 2 && clickCount == 1)
                    {
                        for (int i = 0; i < drawArea.GraphicsList.Count; i++)
                        {
                            if (drawArea.GraphicsList[i].drawToolType == newCurveLine.drawToolType)
                            {
                                drawArea.GraphicsList.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }

                // Runs for every non-left press and every double-click, whether or not an object
                // exists, so no static state carries over into the next object.
                if (newCurveLine != null)
                    newCurveLine.pointChange = false;
                clickCount = 0;
                newCurveLine = null;
                ToolObject.OnMouseUpTwo(drawArea, e);

                // Unless ContinuousDrawingMeasure() returns true, the active tool switches back to
                // the pointer.
                if (drawArea.ContinuousDrawingMeasure() == false)
                    drawArea.ActiveTool = Enum.DrawToolType.Pointer;

            }
        }
        public static new void OnMouseMove(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e)
        {
            System.Drawing.Point eventPoint = GetEventPointInArea(drawArea, e.Location);
            // A move with no object in progress, or with a null first GraphicsList entry, changes
            // nothing.
            if (newCurveLine != null)
            {
                if (drawArea.GraphicsList[0] != null)
                {
                    if (clickCount == 1)
                    {
                        // Example: a first press at (10, 10) gives pointArray [(10,10)]; the first
                        // move appends the cursor as index 1, and later moves overwrite it.
                        if (newCurveLine.pointArray.Count == 1)
                            newCurveLine.setNextPoint(eventPoint);
                        else
                            newCurveLine.pointArray[1] = eventPoint;
                    }
                    // Example: after presses 1 and 2 with moves between them, indices 0 and 1 are
                    // fixed; the next move appends index 2, and later moves overwrite it until
                    // press 3.
                    if (clickCount > 1)
                    {
                        // A click with no move since the one before repeats the last point.
                        while (newCurveLine.pointArray.Count < clickCount)
                            newCurveLine.pointArray.Add(newCurveLine.pointArray[newCurveLine.pointArray.Count - 1]);
                        if (newCurveLine.pointArray.Count == clickCount)
                            newCurveLine.setNextPoint(eventPoint);
                        else
                            newCurveLine.pointArray[clickCount] = eventPoint;
                    }

                    drawArea.Refresh();
                    drawArea.GraphicsList.Dirty = true;
                }
            }
        }

        /// <summary>
        /// These empty bodies hide the base's static members with new, so calls made through this
        /// class do nothing for these events.
        /// </summary>
        public static new void OnMouseUp(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e)
        {
        }

        public static new void OnMouseClick(ISurfaceBox surfacebox, System.Windows.Forms.MouseEventArgs e)
        {
        }

        public static new void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, System.Windows.Forms.MouseEventArgs e)
        {
        }

        public static new void OnDelKeyDown(ISurfaceBox surfacebox, System.Windows.Forms.MouseEventArgs e)
        {
        }

        public static new void OnDel2KeyDown(ISurfaceBox surfacebox, System.Windows.Forms.MouseEventArgs e)
        {
        }

        /// <summary>
        /// Forgets the object in progress and restarts the count; GraphicsList is left as it is.
        /// </summary>
        public static new void beginWithNewObject()
        {
            newCurveLine = null;
            clickCount = 0;
        }
    }
}
