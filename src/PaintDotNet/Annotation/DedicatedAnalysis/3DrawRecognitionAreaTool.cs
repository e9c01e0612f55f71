/*
 * Static mouse handlers for the inclusion-analysis drawing tools. Each tool class exposes the same
 * set of handlers, and the active tool on the surface decides which set receives events. The
 * recognition-area tool creates a rectangle on mouse down, stretches it while dragging and
 * normalizes it on release, then switches the surface to the recognition-area selection tool. The
 * polygon tool collects a freehand path through the pencil tool and, on release, turns it into an
 * InclusionDrawObject and switches to the inclusion selection tool. The selection tools pick
 * objects of their own tool type by hit-testing rectangles, and they also add, remove or rebuild
 * inclusion objects in bulk.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using PaintDotNet.Annotation.Enum;
using PaintDotNet.Annotation.Label;
using PaintDotNet.Annotation.Measure;
using PaintDotNet.Base.DedicatedAnalysis.Inclusions.Model;

namespace PaintDotNet.Annotation.DedicatedAnalysis
{
    /// <summary>
    /// 绘图-夹杂-绘制识别区工具
    /// </summary>
    public class ToolInclusionDrawRecognitionArea : ToolObject
    {
        /// <summary>
        /// Starts a new recognition area at the pressed point, in image coordinates, and carries
        /// over the surface's current combine mode.
        /// </summary>
        public static void OnMouseDown(ISurfaceBox surfacebox, MouseEventArgs e)
        {
            var point = Tool.GetEventPointInArea(surfacebox, e.Location);

            // The area starts at 1x1, and dragging grows it from the bottom-right handle. For
            // example, a press at (10,20) followed by a drag to (50,60) gives a rectangle at
            // (10,20) that is 40 wide and 40 high.
            var cmdShape = new DrawRecognitionAreaDrawObject(point.X, point.Y, 1, 1);
            cmdShape.ISurfaceBox = surfacebox;
            cmdShape.combineMode = surfacebox.GetCombineMode();
            AddNewObjectForView(surfacebox, cmdShape);

        }

        public static void OnMouseMove(ISurfaceBox surfacebox, MouseEventArgs e)
        {
            var point = Tool.GetEventPointInArea(surfacebox, e.Location);

            if (e.Button == MouseButtons.Left)
            {
                // This works on GraphicsList[0], expecting it to be the rectangle created on mouse
                // down. Handle 5 moves only the right and bottom edges, so the press point stays
                // fixed. Dragging up or left gives a negative width or height until the rectangle
                // is normalized on mouse up.
                surfacebox.GraphicsList[0].MoveHandleTo(point, 5);
                surfacebox.Refresh();
                surfacebox.GraphicsList.Dirty = true;
            }
        }

        public static void OnMouseUp(ISurfaceBox surfacebox, MouseEventArgs e)
        {
            // The tool switches right after release, so the next click selects areas instead of
            // drawing another one.
            surfacebox.ActiveTool = DrawToolType.InclusionSelectRecognitionArea;
            // Normalize turns a rectangle dragged up or left, which has a negative size, into one
            // with a positive width and height.
            surfacebox.GraphicsList[0].Normalize();
            surfacebox.Refresh();
        }

        public static void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, MouseEventArgs e)
        {
        }

        public static void OnMouseClick(ISurfaceBox surfacebox, MouseEventArgs e)
        {

        }

        public static void beginWithNewObject()
        {

        }
    }

    /// <summary>
    /// 绘图-夹杂-绘制夹杂多边形工具
    /// </summary>
    public class ToolInclusionPolygon : ToolObject
    {
        public static void OnMouseDown(ISurfaceBox surfacebox, MouseEventArgs e)
        {
            // The pencil tool records the freehand outline as a DrawPencil, which OnMouseUp then
            // converts.
            ToolPencil.OnMouseDown(surfacebox, e);
        }

        public static void OnMouseMove(ISurfaceBox surfacebox, MouseEventArgs e)
        {
            ToolPencil.OnMouseMove(surfacebox, e);
        }

        public static void OnMouseUp(ISurfaceBox surfacebox, MouseEventArgs e)
        {
            // If index 0 is not a DrawPencil, for example because no path was drawn, the release
            // does nothing.
            if (!(surfacebox.GraphicsList[0] is DrawPencil))
                return;
            var po = (DrawPencil)surfacebox.GraphicsList[0];
            // The pencil's points become the inclusion outline, classified with the active
            // assessment method's standard. The method's is_full value later decides whether the
            // outline is filled or only drawn.
            var inclusion = new Inclusion(Base.DedicatedAnalysis.Inclusions.MethodOfAssessment.activeMethod.inclusionsStandard, po.GetPoints().ToArray());
            var id = new InclusionDrawObject(surfacebox, inclusion, Base.DedicatedAnalysis.Inclusions.MethodOfAssessment.activeMethod.is_full);
            // The pencil is removed before the inclusion is added, so only the inclusion object
            // remains on the surface.
            RemoveOldObject(surfacebox, po);
            surfacebox.ActiveTool = DrawToolType.InclusionSelect;

            id.Selected = true;
            surfacebox.Cursor = Cursors.Default;
            AddNewObject(surfacebox, id);
        }

        public static void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, MouseEventArgs e)
        {

        }

        public static void OnMouseClick(ISurfaceBox surfacebox, MouseEventArgs e)
        {

        }

        public static void beginWithNewObject()
        {
            ToolMeasurePolygon.beginWithNewObject();
        }
    }

    /// <summary>
    /// 绘图-夹杂-选择识别区工具
    /// </summary>
    public class ToolInclusionSelectRecognitionArea : ToolObject
    {
        public static void OnMouseDown(ISurfaceBox surfacebox, MouseEventArgs e)
        {

        }

        public static void OnMouseMove(ISurfaceBox surfacebox, MouseEventArgs e)
        {

        }

        public static void OnMouseUp(ISurfaceBox surfacebox, MouseEventArgs e)
        {

        }

        public static void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, MouseEventArgs e)
        {

        }

        /// <summary>
        /// 单击画布触发选择事件
        /// </summary>
        /// <param name="surfacebox"></param>
        /// <param name="e"></param>
        public static void OnMouseClick(ISurfaceBox surfacebox, MouseEventArgs e)
        {
            // Only the left button selects; other buttons leave the selection unchanged.
            if (e.Button == MouseButtons.Left)
            {
                // Without Ctrl the previous selection is cleared first. With Ctrl held, each click
                // adds to the selection.
                if ((Control.ModifierKeys & Keys.Control) == 0)
                    surfacebox.GraphicsList.UnselectAll();

                var point = Tool.GetEventPointInArea(surfacebox, e.Location);

                // Every recognition area whose rectangle contains the point is selected, so a
                // click on overlapping areas selects all of them.
                for (int i = 0; i < surfacebox.GraphicsList.Count; i++)
                {
                    DrawObject drawObject = surfacebox.GraphicsList[i];
                    if (drawObject.drawToolType == DrawToolType.InclusionDrawRecognitionArea)
                    {
                        if (((DedicatedAnalysisDrawObject)drawObject).Rectangle.Contains(point))
                        {
                            drawObject.Selected = true;
                        }
                    }
                }
                surfacebox.Refresh();
            }
        }


        /// <summary>
        /// 删除选择
        /// </summary>
        /// <param name="surfacebox"></param>
        /// <param name="e"></param>
        public static void OnDelKeyDown(ISurfaceBox surfacebox, MouseEventArgs e)
        {
            // The loop runs backward, so RemoveAt never shifts an item that has not been visited
            // yet. A forward loop would skip the item after each one it removed.
            for (int i = (surfacebox.GraphicsList.Count - 1); i >= 0; i--)
            {
                DrawObject o = surfacebox.GraphicsList[i];
                // Only selected recognition areas are deleted; selected objects of other types
                // stay.
                if (o.drawToolType == DrawToolType.InclusionDrawRecognitionArea)
                {
                    if (o.Selected)
                    {
                        surfacebox.GraphicsList.RemoveAt(i);
                    }
                }
            }
            surfacebox.Refresh();
        }

        public static void beginWithNewObject()
        {

        }
    }

    /// <summary>
    /// 绘图-夹杂-选择工具
    /// </summary>
    public class ToolInclusionSelect : ToolObject
    {
        public static void OnMouseDown(ISurfaceBox surfacebox, MouseEventArgs e)
        {

        }

        public static void OnMouseMove(ISurfaceBox surfacebox, MouseEventArgs e)
        {

        }

        public static void OnMouseUp(ISurfaceBox surfacebox, MouseEventArgs e)
        {

        }

        public static void OnMouseLeftDoubleClick(ISurfaceBox surfacebox, MouseEventArgs e)
        {

        }

        public static void OnMouseClick(ISurfaceBox surfacebox, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if ((Control.ModifierKeys & Keys.Control) == 0)
                    surfacebox.GraphicsList.UnselectAll();

                var point = Tool.GetEventPointInArea(surfacebox, e.Location);

                for (int i = 0; i < surfacebox.GraphicsList.Count; i++)
                {
                    DrawObject drawObject = surfacebox.GraphicsList[i];
                    // The hit test uses the inclusion's bounding rectangle, rectProfile, not its
                    // polygon. A click inside the box but outside the outline still selects it.
                    if (drawObject.drawToolType == DrawToolType.InclusionSelect)
                    {
                        if (((InclusionDrawObject)drawObject).inclusion.rectProfile.Contains(point))
                        {
                            drawObject.Selected = true;
                        }
                    }
                }
                surfacebox.Refresh();
            }
        }

        /// <summary>
        /// 画出指定夹杂物
        /// </summary>
        /// <param name="surfaceBox"></param>
        /// <param name="inclusions"></param>
        public static void DrawInclusion(ISurfaceBox surfaceBox, List<Inclusion> inclusions, int is_full)
        {
            // New objects are appended and none are removed, so calling this twice with the same
            // list draws each inclusion twice.
            foreach (var item in inclusions)
            {
                InclusionDrawObject o = new InclusionDrawObject(surfaceBox, item, is_full);
                surfaceBox.GraphicsList.Add(o);
            }
            surfaceBox.Refresh();
        }

        /// <summary>
        /// 除了所有夹杂
        /// </summary>
        /// <param name="surfaceBox"></param>
        public static void CleanInclusionAll(ISurfaceBox surfaceBox)
        {
            // This removes every object tagged InclusionSelect, which is the type each
            // InclusionDrawObject constructor assigns. Recognition areas and other objects are
            // kept.
            for (int i = (surfaceBox.GraphicsList.Count - 1); i >= 0; i--)
            {
                DrawObject o = surfaceBox.GraphicsList[i];
                if (o.drawToolType == DrawToolType.InclusionSelect)
                {
                    surfaceBox.GraphicsList.RemoveAt(i);
                }
            }
            surfaceBox.Refresh();
        }

        /// <summary>
        /// 除去并重新面加指定DrawCollection夹杂
        /// </summary>
        /// <param name="surfaceBox"></param>
        /// <param name="inclusions"></param>
        /// <param name="is_showRectangle">是否框显示</param>
        /// <param name="is_showOval">是否圆形背景显示</param>
        /// <param name="is_full">是否满匹配图型</param>
        public static void CleanAndDrawInclusionAll(ISurfaceBox surfaceBox, List<Inclusion> inclusions,
            bool is_showRectangle,
            bool is_showOval,
            int is_full)
        {
            for (int i = (surfaceBox.GraphicsList.Count - 1); i >= 0; i--)
            {
                DrawObject o = surfaceBox.GraphicsList[i];
                if (o.drawToolType == DrawToolType.InclusionSelect)
                {
                    surfaceBox.GraphicsList.RemoveAt(i);
                }
            }
            // After clearing, the list is rebuilt with the given display flags applied to every
            // inclusion.
            foreach (var item in inclusions)
            {
                InclusionDrawObject o = new InclusionDrawObject(surfaceBox, item, is_showRectangle, is_showOval, is_full);
                surfaceBox.GraphicsList.Add(o);
            }
            surfaceBox.Refresh();
        }

        public static void beginWithNewObject()
        {

        }
    }
}
