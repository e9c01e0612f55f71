/*
 * Windows Forms control base that passes every window message straight through to Control.
 */
using System.Windows.Forms;

namespace PaintDotNet.SystemLayer
{
    public class BaseControl
        : Control
    {
        protected sealed override void WndProc(ref Message m)
        {
            base.WndProc (ref m);
        }
    }
}
