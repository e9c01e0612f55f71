/*
 * Exposes part of a managed byte array to native code by pinning the whole array with a GC handle
 * and reporting an address offset into it. Dispose frees the handle, which unpins the array.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Runtime;
using System;
using System.Runtime.InteropServices;

namespace PaintDotNet.MemoryManagement
{
    public sealed class ManagedHeapBufferLock
        : RefTrackedObject,
        IBufferLock
    {
        private SafeGCHandle<byte[]>? arrayGCHandle;
        private nint pArray;
        private long size;

        #region IBufferLock
        public nint Address => this.pArray;

        public long Size => this.size;

        public MemoryProtection Protection => MemoryProtection.ReadWrite;
        #endregion

        public ManagedHeapBufferLock(byte[] array, long startOffset, long length)
        {
            this.arrayGCHandle = SafeGCHandle.Alloc(array, GCHandleType.Pinned);
            // Address is the pinned array base plus startOffset; for startOffset 16 it points at
            // the array's seventeenth byte.
            this.pArray = ((SafeGCHandle)this.arrayGCHandle).AddrOfPinnedObject() + (nint)startOffset;
            this.size = length;
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.arrayGCHandle, disposing);
            // A zero address and a size of -1 are what a disposed lock reports.
            this.pArray = IntPtr.Zero;
            this.size = -1;

            base.Dispose(disposing);
        }
    }
}
