using System;
using System.Security;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;

namespace PaintDotNet.Runtime
{
    using GCHandle = System.Runtime.InteropServices.GCHandle;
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
            var safeHandle = new SafeGCHandle<T>();
            GCHandle<T> gcHandle = default;

            // If anything throws after allocation, the raw handle is freed here so it does not
            // leak.
            try
            {
                gcHandle = GCHandle<T>.Alloc(value, type);
                safeHandle.TakeHandle(ref gcHandle);
                return safeHandle;
            }
            catch (Exception)
            {
                // When Alloc itself throws, gcHandle stays default and unallocated, so it is
                // checked before freeing.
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
        : SafeHandleZeroIsInvalid<GCHandle<T>>
        where T : class
    {
        public bool IsAllocated => handle.IsAllocated;
        public T Target => handle.Target;

        public IntPtr AddrOfPinnedObject()
        {
            return base.handle.AddrOfPinnedObject();
        }

        /// <summary>
        /// With ownsHandle false, ReleaseHandle is not called, and the caller stays responsible for
        /// freeing the GCHandle.
        /// </summary>
        public SafeGCHandle(GCHandle<T> gcHandle, bool ownsHandle)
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
            // Returning true reports a successful release to SafeHandle.
            this.handle.Free();
            return true;
        }
    }
}
