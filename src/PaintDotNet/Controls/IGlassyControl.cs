/*
 * Control that reports its client size, whether it wants glass, the glass inset, and the
 * caption-drag inset. It also accepts a message filter for its window procedure.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PaintDotNet.Controls;

internal interface IGlassyControl
{
    Size ClientSize { get; }
    bool IsGlassDesired { get; }
    Padding GlassInset { get; }
    Padding GlassCaptionDragInset { get; }
    void SetGlassWndProcFilter(IMessageFilter wndProcFilter);
}
