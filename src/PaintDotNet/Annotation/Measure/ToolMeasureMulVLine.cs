/*
 * Builds a multi-line measurement from left clicks, moving a preview point and its matching handle
 * with the mouse. The static newMulHVLine and clickCount hold the shape between events: the first
 * left click creates and adds it and seeds RectangleFList with six empty rectangles, and each
 * later click raises the count. OnMouseMove pads pointArray, updates index clickCount and moves
 * the handle numbered one higher. Each release while a shape is open appends six more rectangles.
 * A right click or double-click ends it, clearing both change flags and the state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Annotation.Measure
{
    public class ToolMeasureMulVLine : ToolMeasureObject
    {
        private static MeasureMulVLine newMulHVLine = null;
        private static int clickCount = 0;
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.Clicks != 2)
            {
                clickCount++;
                Point p = Tool.GetEventPointInArea(drawArea, e.Location);
                if (newMulHVLine == null)
                {
                    newMulHVLine = new MeasureMulVLine(drawArea, p.X, p.Y, true);
                    newMulHVLine.ISurfaceBox = drawArea;
                    ToolObject.AddNewObject(drawArea, newMulHVLine);
                    for (int ii = 0; ii < 6; ii++)
                    {
                        newMulHVLine.RectangleFList.Add(new RectangleF());
                    }
                }
                drawArea.Refresh();
            }

            else
            {
                if (newMulHVLine != null)
                {
                    // Deletes the shape only when a double-click is the first action, its second
                    // press arriving at clickCount 1; a right click keeps it.
                    if (e.Clicks == 2 && clickCount < 2)
                    {
                            for (int i = 0; i < (drawArea.GraphicsList.Count); i++)
                            {
                                if (drawArea.GraphicsList[i].drawToolType == newMulHVLine.drawToolType)
                                {
                                    drawArea.GraphicsList.RemoveAt(i);
                                    break;
                                }
                            }
                        
                    }
                }
                if (newMulHVLine != null)
                {
                    newMulHVLine.pointChange = false;
                    newMulHVLine.mouseUpPointChange = false;
                }
                clickCount = 0;
                newMulHVLine = null;
                ToolObject.OnMouseUpTwo(drawArea, e);
                if (!drawArea.ContinuousDrawingMeasure())
                    drawArea.ActiveTool = PaintDotNet.Annotation.Enum.DrawToolType.Pointer;
            }
        }
        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {

            Point p = Tool.GetEventPointInArea(drawArea, e.Location);
            if (newMulHVLine != null)
            {
                if (drawArea.GraphicsList[0] != null)
                {
                    if (clickCount == 1)
                    {
                        if (newMulHVLine.pointArray.Count == 1)
                            newMulHVLine.setNextPoint(p);
                        else
                            newMulHVLine.pointArray[1] = p;
                        // Handle numbers run one above the pointArray index being set, so index 1
                        // pairs with handle 2.
                        newMulHVLine.MoveHandleTo(p, 2);
                    }
                    if (clickCount > 1)
                    {
                        // A click with no move since the one before repeats the last point.
                        while (newMulHVLine.pointArray.Count < clickCount)
                            newMulHVLine.pointArray.Add(newMulHVLine.pointArray[newMulHVLine.pointArray.Count - 1]);
                        // Example: at clickCount 3, pointArray [A, B] is padded to [A, B, B]
                        // before p goes to index 3.
                        if (newMulHVLine.pointArray.Count == clickCount)
                            newMulHVLine.setNextPoint(p);
                        else
                            newMulHVLine.pointArray[clickCount] = p;
                        // Example: clickCount 3 sets pointArray[3] and moves handle 4.
                        newMulHVLine.MoveHandleTo(p, clickCount + 1);
                    }
                    drawArea.Refresh();
                    drawArea.GraphicsList.Dirty = true;
                }
            }
        }
        public static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
            // Six empty rectangles are added per release while a shape is open; none are added
            // after the finishing press has cleared the field.
            if (newMulHVLine != null)
            {
                for (int ii = 0; ii < 6; ii++)
                {
                    newMulHVLine.RectangleFList.Add(new RectangleF());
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
            newMulHVLine = null;
            clickCount = 0;
        }
    }
}
