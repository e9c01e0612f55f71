/*
 * Gives access to a range of a VirtualMemory block. The constructor checks that the requested
 * access fits the block's current access, then raises its lock count and takes a reference through
 * CreateRef. Dispose reverses both steps.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.MemoryManagement;
using System;

namespace PaintDotNet.SystemLayer.MemoryManagement
{
    internal sealed class VirtualMemoryLock
        : RefTrackedObject,
          PaintDotNet.MemoryManagement.IBufferLock
    {
        private VirtualMemory? buffer;
        private PaintDotNet.MemoryManagement.IVirtualMemory? bufferRef;
        private unsafe void* pLockBegin;
        private long size;

        public unsafe VirtualMemoryLock(
            VirtualMemory buffer,
            void* pBuffer,
            long startOffset,
            long length,
            PaintDotNet.MemoryManagement.BufferAccess requestedAccess)
        {
            var bufferAccess = buffer.Access;

            // Every flag in requestedAccess must also be set in the buffer's access, or the lock
            // is refused before any count or reference is taken.
            if (!bufferAccess.HasFlag(requestedAccess))
            {
                throw new InvalidOperationException($"{requestedAccess} access was requested for a buffer that only allows {bufferAccess} access");
            }

            this.buffer = buffer;
            this.buffer.IncrementLockCount();
            this.bufferRef = ((PaintDotNet.MemoryManagement.IVirtualMemory)this.buffer).CreateRef();

            // The address is the block base plus startOffset, so it points at the first locked
            // byte.
            this.pLockBegin = (void*)((nint)pBuffer + (nint)startOffset);
            this.size = length;
        }

        protected override unsafe void Dispose(bool disposing)
        {
            // The null-conditional makes a repeated Dispose skip the decrement, because buffer is
            // cleared below.
            this.buffer?.DecrementLockCount();
            DisposableUtil.Free(ref this.bufferRef, disposing);

            // After disposal, Address reads null and Size reads 0.
            this.buffer = null;
            this.pLockBegin = null;
            this.size = 0;
            base.Dispose(disposing);
        }

        public unsafe void* Address => this.pLockBegin;

        public long Size => this.size;

        public PaintDotNet.MemoryManagement.MemoryProtection Protection { get => this.buffer!.Protection; }
    }
}
