/*
 * Owns a Windows cursor handle and destroys it with DestroyCursor when released. The base class
 * treats 0 and -1 as invalid handles.
 */
using PaintDotNet.Interop;
using System;
using System.Security;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer
{
    using Windows = TerraFX.Interop.Windows.Windows;
    [SecurityCritical]
    internal sealed class SafeCursorHandle
        : SafeHandleZeroOrMinusOneIsInvalid<HCURSOR>
    {
        [SecurityCritical]
        protected override bool ReleaseHandle()
        {
            return Windows.DestroyCursor(handle);
        }

        private SafeCursorHandle()
            : base(true)
        {
        }

        public SafeCursorHandle(bool ownsHandle)
            : base(ownsHandle)
        {
        }

        /// <summary>
        /// Wraps a handle that already exists. With ownsHandle false, the cursor stays alive after
        /// this object is released.
        /// </summary>
        public SafeCursorHandle(nint handle, bool ownsHandle)
            : base(ownsHandle)
        {
            SetHandle(handle);
        }
    }
}
