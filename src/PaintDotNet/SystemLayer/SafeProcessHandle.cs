/*
 * Holds a process HANDLE in a SafeHandle that treats zero and minus one as invalid and closes it
 * with CloseHandle on release. Wait blocks on the handle for up to the given number of
 * milliseconds.
 */
using System.Runtime.InteropServices;
using System.Security;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.SystemLayer
{
    [SecurityCritical]
    internal sealed class SafeProcessHandle : PaintDotNet.Interop.SafeHandleZeroOrMinusOneIsInvalid<HANDLE>
    {
        [SecurityCritical]
        protected override bool ReleaseHandle()
        {
            return CloseHandle(this.handle);
        }

        private SafeProcessHandle()
            : base(ownsHandle: true)
        {
        }

        public SafeProcessHandle(bool ownsHandle)
            : base(ownsHandle)
        {
        }

        public SafeProcessHandle(HANDLE handle, bool ownsHandle)
            : base(ownsHandle)
        {
            this.SetHandle(handle);
        }

        public SafeProcessHandle(IntPtr handle, bool ownsHandle)
            : base(ownsHandle)
        {
            this.SetHandle(handle);
        }

        public bool Wait(int timeout)
        {
            // WaitForSingleObject returns 0 (WAIT_OBJECT_0) once the process is signaled, so a
            // timeout or failure yields false; a timeout of -1 casts to uint.MaxValue, which is
            // INFINITE.
            return WaitForSingleObject(this.handle, (uint)timeout) == 0;
        }
    }
}
