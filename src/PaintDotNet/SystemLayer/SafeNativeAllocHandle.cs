/*
 * Owns a block of memory from NativeMemory.Alloc and frees it with NativeMemory.Free on release.
 * Alloc creates the handle object before allocating, then moves the pointer into it.
 */
using Microsoft.Win32.SafeHandles;
using PaintDotNet.Interop;
using System;
using System.Runtime.InteropServices;

namespace PaintDotNet.SystemLayer
{
    // Abstracts over a native allocation (malloc), with cleanup (free).
    internal sealed class SafeNativeAllocHandle
        : SafeHandleZeroIsInvalid
    {
        public static SafeNativeAllocHandle Alloc(nint cb)
        {
            // The checked cast makes a negative size throw OverflowException instead of becoming a
            // huge unsigned count.
            return Alloc(checked((nuint)cb));
        }

        public static unsafe SafeNativeAllocHandle Alloc(nuint cb)
        {
            var handle = new SafeNativeAllocHandle();

            // NativeMemory.Alloc throws OutOfMemoryException on failure rather than returning
            // null.
            IntPtr pBuffer = (IntPtr)NativeMemory.Alloc(cb);

            handle.TakeHandle(ref pBuffer);

            return handle;
        }

        public IntPtr Address => handle;

        private SafeNativeAllocHandle()
            : base(true)
        {
        }

        public SafeNativeAllocHandle(bool ownsHandle)
            : base(ownsHandle)
        {
        }

        public SafeNativeAllocHandle(IntPtr pBuffer, bool ownsHandle)
            : base(ownsHandle)
        {
            this.SetHandle(pBuffer);
        }

        /// <summary>
        /// Zeroing the caller's variable leaves this handle as the only holder of the pointer.
        /// </summary>
        private void TakeHandle(ref IntPtr pBuffer)
        {
            this.SetHandle(pBuffer);
            pBuffer = IntPtr.Zero;
        }

        protected override unsafe bool ReleaseHandle()
        {
            NativeMemory.Free((void*)this.handle);
            return true;
        }
    }
}
