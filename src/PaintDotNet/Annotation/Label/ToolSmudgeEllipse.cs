/*
 * Places smudge ellipses by dragging with the left button, and clears them all on the secondary
 * delete key. A press adds a 1x1 DrawSmudgeEllipse at the pointer. Moves with the left button held
 * drag handle 5 of the object at index 0 of GraphicsList. On release the tool only returns to
 * Pointer unless continuous drawing is on, without calling OnMouseUpTwo. OnDel2KeyDown removes
 * every object whose type is DrawSmudgeEllipse and repaints.
 */
using System.Drawing;
using System.Windows.Forms;
using System;

namespace PaintDotNet.Annotation.Label
{
    public class ToolSmudgeEllipse :
        ToolObject
    {
        public ToolSmudgeEllipse() {
          // Each instance loads its own rectangle cursor from the embedded resources.
          Cursor = new System.Windows.Forms.Cursor(PdnResources.GetResourceStream("Cursors.AnnotationRectangle.cur"));
        }


        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point mousePosPixel = Tool.GetEventPointInArea(drawArea, e.Location);
                // A press at (20, 20) starts a 1x1 smudge ellipse there, which later moves resize.
                DrawSmudgeEllipse myTool = new DrawSmudgeEllipse(drawArea, mousePosPixel.X, mousePosPixel.Y, 1, 1);
                myTool.ISurfaceBox = drawArea;
                AddNewObject(drawArea, myTool);
            }            
        }

        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
            Point currentPtInver = Tool.GetEventPointInArea(drawArea, e.Location);
            if (e.Button == MouseButtons.Left)
            {
                // Treats index 0 as the ellipse just added.
                drawArea.GraphicsList[0].MoveHandleTo(currentPtInver,
                    5);
                drawArea.Refresh();
                drawArea.GraphicsList.Dirty = true;
            }
        }

        public static new void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // This handler only switches the tool. No other work happens on release.
                if (!drawArea.ContinuousDrawingLabel())
                    drawArea.ActiveTool = Annotation.Enum.DrawToolType.Pointer;
            }
        }

        public static new void OnDel2KeyDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
            // With no draw area, no list or an empty list, the method returns without repainting.
            if (drawArea != null &&
                drawArea.GraphicsList != null &&
                drawArea.GraphicsList.Count > 0)
            {
                // Walking from the end keeps removals from shifting items not yet checked. With 3
                // items and a match at 1, removing it leaves index 0 still to visit, unchanged.
                for (int i = drawArea.GraphicsList.Count - 1; i >= 0; i--)
                {
                    if (drawArea.GraphicsList[i].drawToolType == Annotation.Enum.DrawToolType.DrawSmudgeEllipse)
                        drawArea.GraphicsList.RemoveObj(drawArea.GraphicsList[i]);
                }
                // One repaint after all matching objects have gone.
                drawArea.Refresh();
            }
        }

        #region Unused
        /// <summary>
        /// These hide the base handlers and do nothing.
        /// </summary>
        public static new void OnMouseClick(ISurfaceBox drawArea, MouseEventArgs e)
        {

        }
        public static new void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, MouseEventArgs e)
        {

        }

        public static new void OnDelKeyDown(ISurfaceBox surfacebox, MouseEventArgs e)
        {
        }
        public static new void beginWithNewObject()
        {
            // nothing to do
        }
        #endregion
    }
}
