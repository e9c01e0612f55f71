/*
 * Owning wrapper for a Win32 cursor handle; releasing it destroys the cursor with DestroyCursor
 * and reports that call's result.
 */
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop
{
    using Windows = TerraFX.Interop.Windows.Windows;
    internal sealed class SafeCursorHandle
        : SafeHandleZeroOrMinusOneIsInvalid<HCURSOR>
    {
        protected override bool ReleaseHandle()
        {
            return Windows.DestroyCursor(handle);
        }

        public SafeCursorHandle()
            : base(true)
        {
        }

        public SafeCursorHandle(bool ownsHandle)
            : base(ownsHandle)
        {
        }

        /// <summary>
        /// Adopts an existing raw handle; with ownsHandle false the wrapper never destroys it.
        /// </summary>
        public SafeCursorHandle(nint handle, bool ownsHandle)
            : base(ownsHandle)
        {
            SetHandle(handle);
        }
    }
}
