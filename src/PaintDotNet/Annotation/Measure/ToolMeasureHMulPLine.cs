/*
 * Builds a multi-point line measurement on an ISurfaceBox from left clicks; its first segment
 * keeps the starting point's X. Two static fields hold the object in progress and the count of
 * left presses. OnMouseDown creates the object with six empty RectangleF entries on the first
 * press, OnMouseMove keeps the point at index clickCount on the cursor, and OnMouseUp appends six
 * more entries on each release. A double-click or a press of another button ends the object,
 * removing an entry of its drawToolType from GraphicsList when too few presses came before.
 * beginWithNewObject clears the state.
 */
using System;
using System.Drawing;

namespace PaintDotNet.Annotation.Measure
{
    public class ToolMeasureHMulPLine : ToolMeasureObject
    {
        /// <summary>
        /// Object in progress; null between objects.
        /// </summary>
        static MeasureHMulPLine newPLine = null;
        /// <summary>
        /// Left presses since the object began, including the first press of a double-click.
        /// </summary>
        static int clickCount = 0;
        public static new void OnMouseDown(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left && e.Clicks != 2)
            {
                clickCount++;
                System.Drawing.Point eventPoint = GetEventPointInArea(drawArea, e.Location);
                if (newPLine == null)
                {
                    newPLine = new MeasureHMulPLine(drawArea, eventPoint.X, eventPoint.Y, true);
                    newPLine.ISurfaceBox = drawArea;
                    AddNewObject(drawArea, newPLine);
                    drawArea.Refresh();

                    // RectangleFList starts with six empty rectangles; OnMouseUp adds six more on
                    // every release, so after the creating press is released it holds twelve.
                    for (int i = 0; i < 6; i++)
                        newPLine.RectangleFList.Add(new System.Drawing.RectangleF());
                }
            }
            else if ((e.Clicks == 1 && clickCount == 1) || (e.Clicks == 2 && clickCount < 3))
            {
                // Removal case: a non-left single press after exactly one left press, or a
                // double-click while clickCount is below 3. Example: press A, then double-click B:
                // A counts 1 and B's first press counts 2, so B's second press sees 2 and removes
                // the entry. To keep the object, at least two single presses must come before the
                // double-click.
                if (newPLine != null)
                {
                    for (int i = 0; i < drawArea.GraphicsList.Count; i++)
                    {
                        if (drawArea.GraphicsList[i].drawToolType == newPLine.drawToolType)
                        {
                            drawArea.GraphicsList.RemoveAt(i);
                            break;
                        }
                    }
                }

                // Both ending branches clear pointChange, reset the static state and call
                // OnMouseUpTwo, so the next left press starts over.
                if (newPLine != null)
                    newPLine.pointChange = false;
                clickCount = 0;
                newPLine = null;
                ToolObject.OnMouseUpTwo(drawArea, e);

                if (drawArea.ContinuousDrawingMeasure() == false)
                    drawArea.ActiveTool = Enum.DrawToolType.Pointer;
            }
            else
            {
                // This ending keeps the object: a non-left press after two or more left presses, a
                // double-click after enough presses, or any such press with no object in progress.
                if (newPLine != null)
                    newPLine.pointChange = false;
                clickCount = 0;
                newPLine = null;
                ToolObject.OnMouseUpTwo(drawArea, e);

                if (drawArea.ContinuousDrawingMeasure() == false)
                    drawArea.ActiveTool = Enum.DrawToolType.Pointer;
            }
        }
        public static new void OnMouseMove(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e)
        {
            System.Drawing.Point eventPoint = GetEventPointInArea(drawArea, e.Location);
            if (newPLine != null)
            {
                if (drawArea.GraphicsList[0] != null)
                {
                    // First segment: the second point takes the first point's X and the cursor's
                    // Y. Example: a start at (40, 10) and a cursor at (90, 70) give (40, 70).
                    if (clickCount == 1)
                    {
                        if (newPLine.pointArray.Count == 1)
                            newPLine.setNextPoint(new PointF(newPLine.pointArray[0].X, eventPoint.Y));
                        else
                            newPLine.pointArray[1] = new PointF(newPLine.pointArray[0].X, eventPoint.Y);
                    }
                    // From the second press on, points follow the cursor without constraint, and
                    // the point at index clickCount is the one that moves.
                    if (clickCount > 1)
                    {
                        // A click with no move since the one before repeats the last point.
                        while (newPLine.pointArray.Count < clickCount)
                            newPLine.pointArray.Add(newPLine.pointArray[newPLine.pointArray.Count - 1]);
                        if (newPLine.pointArray.Count == clickCount)
                            newPLine.setNextPoint(eventPoint);
                        else
                            newPLine.pointArray[clickCount] = eventPoint;
                    }

                    drawArea.Refresh();
                    drawArea.GraphicsList.Dirty = true;
                }
            }
        }

        public static new void OnMouseUp(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e)
        {
            // Runs on every release while an object is in progress, so RectangleFList grows by six
            // each time.
            if (newPLine != null)
            {
                for (int i = 0; i < 6; i++)
                    newPLine.RectangleFList.Add(new System.Drawing.RectangleF());
            }
        }

        public static new void OnMouseClick(ISurfaceBox drawArea, System.Windows.Forms.MouseEventArgs e)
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
            newPLine = null;
            clickCount = 0;
        }
    }
}
