using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Annotation
{
    /// <summary>
    /// Base of every tool. The handlers are static and take the surface they act on; each tool
    /// hides them with <c>new</c>, and the surface calls the ones of the tool its ActiveTool names.
    /// </summary>
    public abstract class Tool
    {
        /// <summary>Cursor a tool instance shows over the surface.</summary>
        public Cursor Cursor { get; set; }

        /// <summary>
        /// Converts a point in the surface control's coordinates to an image point.
        /// </summary>
        public static Point GetEventPointInArea(ISurfaceBox drawArea, Point point)
        {
            return drawArea.GetScalePoint(point);
        }

        public static void OnMouseDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }

        public static void OnMouseMove(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }

        public static void OnMouseUp(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }

        public static void OnMouseClick(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }

        public static void OnMouseLeftDoubleClick(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }

        public static void OnDelKeyDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }

        public static void OnDel2KeyDown(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }

        public static void beginWithNewObject()
        {
        }

        /// <summary>Common press handling, called by tools after their own.</summary>
        protected static void OnMouseDownOne(ISurfaceBox drawArea, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                drawArea.Capture = true;
                drawArea.SetMouseStatus(true);
            }
        }

        /// <summary>Common move handling, called by tools after their own.</summary>
        protected static void OnMouseMoveOne(ISurfaceBox drawArea, MouseEventArgs e)
        {
        }

        /// <summary>Common release handling, called by tools after their own.</summary>
        protected static void OnMouseUpOne(ISurfaceBox drawArea, MouseEventArgs e)
        {
            drawArea.Capture = false;
            drawArea.SetMouseStatus(false);
        }
    }
}
