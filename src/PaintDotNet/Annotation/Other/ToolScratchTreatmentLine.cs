/*
 * Handles mouse and key events for the scratch-treatment line tool through static methods that
 * receive the surface they act on. A left press creates a DrawScratchTreatmentLine at the pressed
 * point and adds it. Left-button moves drag handle 2 of the object at index 0 of the graphics
 * list, then repaint and mark the list dirty. A left release switches the surface back to the
 * Pointer tool unless continuous label drawing is on. OnDel2KeyDown removes every object of this
 * tool type.
 */
using System.Windows.Forms;
using System.Drawing;
using PaintDotNet.Base.SettingModel;
using PaintDotNet.Annotation.Enum;
namespace PaintDotNet.Annotation.Other
{
    public class ToolScratchTreatmentLine : ToolObject
    {
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point ptStart = Tool.GetEventPointInArea(drawArea, e.Location);
                // The end point is offset by one in each direction, so a press at (10,20) yields a
                // line from (10,20) to (11,21).
                DrawScratchTreatmentLine gObj = new DrawScratchTreatmentLine(drawArea, ptStart.X, ptStart.Y, ptStart.X + 1, ptStart.Y + 1);
                gObj.ISurfaceBox = drawArea;
                AddNewObject(drawArea, gObj);
            }
        }
        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
            Point ptPt = Tool.GetEventPointInArea(drawArea, e.Location);
            if (e.Button == MouseButtons.Left)
            {
                if (drawArea.GraphicsList[0] != null)
                {
                    drawArea.GraphicsList[0].MoveHandleTo(ptPt, 2);
                    drawArea.Refresh();
                    drawArea.GraphicsList.Dirty = true;
                }
            }
        }

        public static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (!drawArea.ContinuousDrawingLabel())
                {
                    drawArea.ActiveTool = DrawToolType.Pointer;
                }
            }
        }
        public static void OnDel2KeyDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (drawArea != null)
            {
                if (drawArea.GraphicsList != null && drawArea.GraphicsList.Count > 0)
                {
                    // Walks from the last index down so that removing an item does not shift the
                    // indexes still to be visited.
                    for (int i = drawArea.GraphicsList.Count - 1; i >= 0; i--)
                    {
                        if (drawArea.GraphicsList[i].drawToolType == DrawToolType.DrawScratchTreatmentLine)
                        {
                            drawArea.GraphicsList.RemoveObj(drawArea.GraphicsList[i]);
                        }
                    }
                    drawArea.Refresh();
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
        public static void beginWithNewObject()
        {

        }
    }
}
