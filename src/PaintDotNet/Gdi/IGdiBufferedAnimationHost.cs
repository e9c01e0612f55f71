/*
 * Contract for a host that paints buffered animation frames through GDI and reports its WinForms
 * control styles.
 */
using System.Windows.Forms;

namespace PaintDotNet.Gdi
{
    internal interface IGdiBufferedAnimationHost
    {
        void GdiPaintAnimationFrame(IGdiPaintContext ctx);
        bool GetStyle(ControlStyles style);
    }
}
