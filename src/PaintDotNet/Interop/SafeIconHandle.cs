/*
 * Owning wrapper for a Win32 icon handle; releasing it calls DestroyIcon and returns that call's
 * result as the release outcome.
 */
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop
{
    using Windows = TerraFX.Interop.Windows.Windows;
    internal sealed class SafeIconHandle
        : SafeHandleZeroOrMinusOneIsInvalid<HICON>
    {
        protected override bool ReleaseHandle()
        {
            return Windows.DestroyIcon(handle);
        }

        /// <summary>
        /// This parameterless form owns its handle, which is what the interop marshaller needs when
        /// a native call returns one.
        /// </summary>
        public SafeIconHandle()
            : base(true)
        {
        }

        public SafeIconHandle(bool ownsHandle)
            : base(ownsHandle)
        {
        }

        public SafeIconHandle(nint handle, bool ownsHandle)
            : base(ownsHandle)
        {
            SetHandle(handle);
        }
    }
}
