/*
 * Wraps a raw window handle as an IWin32Window, so it can be passed where Windows Forms expects an
 * owner window; the container object is stored alongside it.
 */
using System;
using System.Security;
using System.Windows.Forms;

namespace PaintDotNet
{
    public sealed class Win32Window
        : IWin32Window
    {
        private readonly IntPtr handle;
        private readonly object container;       

        public IntPtr Handle
        {
            get
            {
                return handle;
            }
        }

        public Win32Window(IntPtr handle, object container)
        {
            this.handle = handle;
            this.container = container;          
        }
    }
}
