/*
 * Wraps a GCHandleT<T> in a SafeHandle subclass, so the handle is freed through ReleaseHandle when
 * the safe handle is released. Alloc creates the empty SafeGCHandle<T> first, then allocates the
 * handle and passes it to TakeHandle. If anything throws, a handle that was already allocated is
 * freed before the exception is rethrown.
 */
using System;
using System.Security;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;

namespace PaintDotNet.Runtime
{
    using GCHandleType = System.Runtime.InteropServices.GCHandleType;

    internal static class SafeGCHandle
    {
        public static SafeGCHandle<T> Alloc<T>(T value)
            where T : class
        {
            return Alloc(value, GCHandleType.Normal);
        }

        public static SafeGCHandle<T> Alloc<T>(T value, GCHandleType type)
            where T : class
        {
            // This is created before the handle, so a failure here leaves nothing to free.
            var safeHandle = new SafeGCHandle<T>();
            GCHandleT<T> gcHandle = default;

            try
            {
                gcHandle = GCHandleT<T>.Alloc(value, type);
                safeHandle.TakeHandle(ref gcHandle);
                return safeHandle;
            }
            catch (Exception)
            {
                if (gcHandle.IsAllocated)
                {
                    gcHandle.Free();
                }

                throw;
            }
        }
    }

    [SecurityCritical]
    internal sealed class SafeGCHandle<T>
        : SafeHandleZeroIsInvalid<GCHandleT<T>>
        where T : class
    {
        // The handle as the typed GCHandle it was stored from (SafeHandle keeps it as a nint).
        private new GCHandleT<T> handle => Unsafe.BitCast<nint, GCHandleT<T>>(base.handle);

        public bool IsAllocated => handle.IsAllocated;
        public T Target => handle.Target;

        public IntPtr AddrOfPinnedObject()
        {
            return this.handle.AddrOfPinnedObject();
        }

        /// <summary>
        /// Wraps an existing handle; ownsHandle decides whether ReleaseHandle runs when the safe
        /// handle is released.
        /// </summary>
        public SafeGCHandle(GCHandleT<T> gcHandle, bool ownsHandle)
            : base(ownsHandle)
        {
            this.SetHandle(gcHandle);
        }

        public SafeGCHandle()
            : base(ownsHandle: true)
        {
        }

        [SecurityCritical]
        protected override bool ReleaseHandle()
        {
            // Reinterprets the stored nint as the typed handle and frees it; returning true
            // reports that the release succeeded.
            this.handle.Free();
            return true;
        }
    }
}
