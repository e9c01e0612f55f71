using System.Drawing;
using System.Windows.Forms;
using PaintDotNet.Input;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet;

internal sealed partial class FormEx
{
    /// <summary>
    /// Runs before the form processes a message (through the non-client caption inset message
    /// filter): a hit test of the form's window over the frame extended into the top of its client
    /// area (<see cref="FrameExtentInClientArea"/>) answers the caption, so that the window is
    /// dragged by that inset as by its title bar. Returns true when it answered the message.
    /// </summary>
    public bool PreProcessWindowMessage(ref Message m)
    {
        Form form = this.formSite.Container;

        if (m.Msg != WM_NCHITTEST
            || !form.IsHandleCreated
            || m.HWnd != form.Handle
            || this.frameExtentInClientArea.Top <= 0)
        {
            return false;
        }

        // The window's own answer first: only what it calls its client area is changed.
        this.realParentWndProc(ref m);

        if (m.Result == (nint)HitTestResult.Client)
        {
            long lParam = m.LParam;
            Point screenPoint = new((short)(lParam & 0xFFFF), (short)((lParam >> 16) & 0xFFFF));
            Point clientPoint = form.PointToClient(screenPoint);

            if (clientPoint.Y < this.frameExtentInClientArea.Top)
            {
                m.Result = (nint)HitTestResult.Caption;
            }
        }

        return true;
    }
}
