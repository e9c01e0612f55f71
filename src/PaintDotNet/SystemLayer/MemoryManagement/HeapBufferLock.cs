/*
 * Describes a byte range inside a HeapBuffer's block as a raw address and a length, always
 * reporting read-write protection. It holds a reference on the owning buffer from construction
 * until disposal, which clears the address and size.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.MemoryManagement;
using static PaintDotNet.MemoryManagement.MemoryManagementObjectRefExtensions;

namespace PaintDotNet.SystemLayer.MemoryManagement
{
    internal sealed unsafe class HeapBufferLock
        : RefTrackedObject,
          IBufferLock
    {
        private IBuffer ownerRef;

        private void* pLockBegin;
        private long size;

        public HeapBufferLock(HeapBuffer buffer, void* pBuffer, long startOffset, long length)
        {
            this.ownerRef = ((IBuffer)buffer).CreateRef();

            // Example: a block at address B with startOffset 16 and length 64 gives Address B+16
            // and Size 64.
            this.pLockBegin = (byte*)pBuffer + startOffset;
            this.size = length;
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref ownerRef, disposing);
            this.pLockBegin = null;
            this.size = 0;

            base.Dispose(disposing);
        }

        public void* Address => this.pLockBegin;
        public long Size => this.size;
        public MemoryProtection Protection => MemoryProtection.ReadWrite;
    }
}
