/*
 * Records a freehand polygon measurement. A left press creates it at the press point, each move
 * with the left button held appends the cursor point, and release ends it. The shape and a moved
 * flag are static fields shared by every surface. OnMouseMove sets the flag and OnMouseUp reads
 * and clears it, so a press and release with no move removes the shape again. A right click drops
 * the shape reference and calls OnMouseUpTwo only when continuous drawing is off, without changing
 * the active tool.
 */
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Annotation.Geometry;

namespace PaintDotNet.Annotation.Measure
{
    public class ToolMeasureTracePolygon : ToolMeasureObject
    {
        #region Local Declares and char creation

        private static MeasureTracePolygon newTracePolygon = null;
        /// <summary>
        /// Set by a left-button move, then read and cleared on left release.
        /// </summary>
        private static bool moved = false;

        #endregion

        #region private Methods
        #endregion

        #region Public methods
        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && e.Clicks != 2)
            {
                Point mouseDownPoint = Tool.GetEventPointInArea(drawArea, e.Location);
                // Each left press starts a new shape, replacing any earlier reference.
                newTracePolygon = new MeasureTracePolygon(drawArea, mouseDownPoint.X, mouseDownPoint.Y, true);
                newTracePolygon.ISurfaceBox = drawArea;
                AddNewObject(drawArea, newTracePolygon);
            }

            else  //right click
            {
                // Drops the reference only; nothing is removed from GraphicsList.
                newTracePolygon = null;
                if (!drawArea.ContinuousDrawingMeasure())
                    OnMouseUpTwo(drawArea, e);
            }
        }
        #endregion

        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
            Point point2 = Tool.GetEventPointInArea(drawArea, e.Location);
            if (e.Button == MouseButtons.Left)
            {
                if (newTracePolygon != null)
                    newTracePolygon.moved = true;
                moved = true;
                //While moving, each point is appended to the point list.
                if (newTracePolygon != null)
                {
                    // Every move event adds a point, so the point count grows with the number of
                    // events, not with the distance moved.
                    newTracePolygon.setNextPoint(point2);
                    drawArea.Refresh();
                    drawArea.GraphicsList.Dirty = true;
                }
            }
        }

        public static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (!moved)
                {
                    // If the mouse was not moved then the click is supposed a 'dot' then delete the line
                    if (newTracePolygon != null)
                    {

                        for (int i = 0; i < drawArea.GraphicsList.Count; i++)
                        {
                            // Removes the first list entry with the same drawToolType, then stops.
                            if (drawArea.GraphicsList[i].drawToolType == newTracePolygon.drawToolType)
                            {
                                drawArea.GraphicsList.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }
                // Cleared on every left release, so the next press starts unmoved.
                moved = false;
                if (newTracePolygon != null)
                    newTracePolygon.pointChange = false;
                // The shape reference is kept after release; the next press or beginWithNewObject
                // replaces it.
                if (!drawArea.ContinuousDrawingMeasure())
                    drawArea.ActiveTool = DrawToolType.Pointer;
                OnMouseUpTwo(drawArea, e);
            }
        }

        /// <summary>
        /// These handlers do nothing for this tool.
        /// </summary>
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
        /// Forgets the current shape; moved and GraphicsList are left unchanged.
        /// </summary>
        public static void beginWithNewObject()
        {
            newTracePolygon = null;

        }




    }
}
