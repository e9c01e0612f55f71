/*
 * Contract for a modal UI frame: its owner window, closing it, and pushing and popping cursor
 * overrides.
 */
using System.Windows.Forms;

#pragma warning disable SA1629

namespace PaintDotNet.SystemLayer
{
    internal interface IModalUIFrame
    {
        public IWin32Window? Owner { get; }

        public void Close();

        public void PushWaitCursor();

        public void PushNormalCursor();
        public void PopCursor();
    }
}
