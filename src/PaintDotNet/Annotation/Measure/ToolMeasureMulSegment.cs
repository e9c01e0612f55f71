/*
 * Builds a multi-segment measurement from left clicks, with a preview point that follows the
 * mouse. The static newMulSegment and clickCount hold the shape between events: the first left
 * click creates and adds it and seeds its RectangleFList with six empty rectangles, each later
 * click raises the count, and OnMouseMove pads and updates pointArray so index clickCount is the
 * moving point. Every release while a shape is open appends six more rectangles. A right click or
 * double-click ends the shape and clears the state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Annotation.Measure
{
    public class ToolMeasureMulSegment : ToolMeasureObject
    {
        private static MeasureMulSegment newMulSegment = null;
        private static int clickCount = 0;
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.Clicks != 2)
            {
                clickCount++;
                Point p = Tool.GetEventPointInArea(drawArea, e.Location);
                if (newMulSegment == null)
                {
                    newMulSegment = new MeasureMulSegment(drawArea, p.X, p.Y, true);
                    newMulSegment.ISurfaceBox = drawArea;
                    ToolObject.AddNewObject(drawArea, newMulSegment);
                    // With the six added on each release, the list holds 12 once the first click
                    // is let go.
                    for (int ii = 0; ii < 6; ii++)
                    {
                        newMulSegment.RectangleFList.Add(new RectangleF());
                    }
                }
                drawArea.Refresh();
            }

            else
            {
                if (newMulSegment != null)
                {
                    // Only a double-click made as the very first action is deleted: its first
                    // press counts 1 and its second arrives here still at 1. A right click never
                    // deletes the shape here.
                    if (e.Clicks == 2 && clickCount < 2)
                    {
                            for (int i = 0; i < (drawArea.GraphicsList.Count); i++)
                            {
                                if (drawArea.GraphicsList[i].drawToolType == newMulSegment.drawToolType)
                                {
                                    drawArea.GraphicsList.RemoveAt(i);
                                    break;
                                }
                            }
                        
                    }
                }
                if (newMulSegment != null)
                    newMulSegment.pointChange = false;
                clickCount = 0;
                newMulSegment = null;
                ToolObject.OnMouseUpTwo(drawArea, e);
                if (!drawArea.ContinuousDrawingMeasure())
                    drawArea.ActiveTool = PaintDotNet.Annotation.Enum.DrawToolType.Pointer;
            }
        }
        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {

            Point p = Tool.GetEventPointInArea(drawArea, e.Location);
            if (newMulSegment != null)
            {
                if (drawArea.GraphicsList[0] != null)
                {
                    if (clickCount == 1)
                    {
                        if (newMulSegment.pointArray.Count == 1)
                            newMulSegment.setNextPoint(p);
                        else
                            newMulSegment.pointArray[1] = p;
                    }
                    if (clickCount > 1)
                    {
                        // A click with no move since the one before repeats the last point.
                        while (newMulSegment.pointArray.Count < clickCount)
                            newMulSegment.pointArray.Add(newMulSegment.pointArray[newMulSegment.pointArray.Count - 1]);
                        // Example: at clickCount 3 with pointArray [A, B], padding makes [A, B,
                        // B], then p is appended at index 3.
                        if (newMulSegment.pointArray.Count == clickCount)
                            newMulSegment.setNextPoint(p);
                        else
                            newMulSegment.pointArray[clickCount] = p;
                    }
                    drawArea.Refresh();
                    drawArea.GraphicsList.Dirty = true;
                }
            }
        }
        public static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
            // After a finishing press has cleared newMulSegment, its release adds nothing.
            if (newMulSegment != null)
            {
                for (int ii = 0; ii < 6; ii++)
                {
                    newMulSegment.RectangleFList.Add(new RectangleF());
                }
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
        public static void beginWithNewObject()
        {
            // Forgets the shape in progress; it stays in GraphicsList.
            newMulSegment = null;
            clickCount = 0;
        }
    }
}
