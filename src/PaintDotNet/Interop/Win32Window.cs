using System.Windows.Forms;

namespace PaintDotNet.Interop
{
    /// <summary>
    /// This is a simple implementation of <see cref="IWin32Window"/>.
    /// </summary>
    internal sealed class Win32Window
        : IWin32Window
    {
        private readonly nint handle;

        /// <summary>
        /// Holds a reference to the container for the lifetime of this wrapper; it is never read
        /// here.
        /// </summary>
        private readonly object container;

        public nint Handle => this.handle;

        public Win32Window(nint handle, object container)
        {
            this.handle = handle;
            this.container = container;
        }
    }
}
