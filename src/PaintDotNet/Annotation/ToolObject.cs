using PaintDotNet.Annotation.Command;
using System.Windows.Forms;

namespace PaintDotNet.Annotation
{
    /// <summary>
    /// Base of the tools that create a drawing object: a press adds the new object at the top of
    /// the list (index 0, where the move and release handlers find it) and the release records it
    /// in the history.
    /// </summary>
    public abstract class ToolObject : Tool
    {
        /// <summary>The object the last press added; its addition is recorded on release.</summary>
        private static DrawObject lastAddedObject;

        /// <summary>
        /// Adds a new object selected alone, at index 0 of the surface's list.
        /// </summary>
        public static void AddNewObject(ISurfaceBox drawArea, DrawObject o)
        {
            drawArea.GraphicsList.UnselectAll();
            o.Selected = true;
            drawArea.GraphicsList.Add(o);
            lastAddedObject = o;
            drawArea.Capture = true;
            drawArea.GraphicsList.Dirty = true;
            drawArea.SetDirty();
            drawArea.Refresh();
        }

        /// <summary>
        /// Adds a field-of-view shape at index 0. Views are not selected when drawn.
        /// </summary>
        public static void AddNewObjectForView(ISurfaceBox drawArea, DrawObject o)
        {
            drawArea.GraphicsList.UnselectAll();
            drawArea.GraphicsList.Add(o);
            drawArea.Capture = true;
            drawArea.GraphicsList.Dirty = true;
            drawArea.Refresh();
        }

        /// <summary>
        /// Removes a temporary object (one whose shape was handed to an action).
        /// </summary>
        public static void RemoveOldObject(ISurfaceBox drawArea, DrawObject o)
        {
            if (o != null)
                drawArea.GraphicsList.RemoveObj(o);
            drawArea.Capture = false;
            drawArea.GraphicsList.Dirty = true;
            drawArea.SetDirty();
            drawArea.Refresh();
        }

        /// <summary>
        /// Finishes the object at index 0: normalizes it and records its addition for undo. A
        /// tool that dropped its new object (a click without a drag) leaves nothing to record.
        /// </summary>
        public static void OnMouseUpTwo(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (drawArea.GraphicsList.Count > 0)
            {
                DrawObject o = drawArea.GraphicsList[0];
                o.Normalize();
                if (ReferenceEquals(o, lastAddedObject))
                    drawArea.AddCommandToHistory(new CommandAdd(o));
            }

            lastAddedObject = null;

            drawArea.Capture = false;
            drawArea.GraphicsList.Dirty = true;
            drawArea.SetDirty();
            drawArea.Refresh();
        }
    }
}
