/*
 * A tool whose handlers all do nothing, so mouse input on the surface has no effect while it is
 * the active tool.
 */
using System.Windows.Forms;
using PaintDotNet.Annotation.Enum;

namespace PaintDotNet.Annotation.DedicatedAnalysis
{
    public class ToolInclusionNoEffect : ToolObject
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

        }

        public static void beginWithNewObject()
        {

        }
    }
}
