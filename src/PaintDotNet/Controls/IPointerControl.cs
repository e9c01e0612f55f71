/*
 * Window-backed pointer event source whose pointer screen position is nullable, so callers must
 * handle having no position.
 */
using PaintDotNet.Input;
using PaintDotNet.Rendering;
using System.Windows.Forms;

namespace PaintDotNet.Controls
{
    internal interface IPointerControl
        : IWin32Window, IPointerEventSource
    {
        Point2Double? PointerScreenPosition { get; }
    }
}
