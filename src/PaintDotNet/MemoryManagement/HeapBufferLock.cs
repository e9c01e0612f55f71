/*
 * Represents a locked range of a HeapBuffer as a raw address and length that is always read-write.
 * It holds a reference on the buffer so the block is not freed while the lock exists. Dispose
 * releases that reference and clears the address and size.
 */
#nullable enable

using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using System;
using static PaintDotNet.MemoryManagement.MemoryManagementObjectRefExtensionsInternal;

namespace PaintDotNet.MemoryManagement;

internal sealed unsafe class HeapBufferLock
    : RefTrackedObject,
      IBufferLock
{
    private IBuffer ownerRef;
    private void* pLockBegin;
    private long size;

    public HeapBufferLock(HeapBuffer buffer, void* pBuffer, long startOffset, long length)
    {
        this.ownerRef = buffer.CreateRef();
        pLockBegin = (void*)((nint)pBuffer + startOffset);
        this.size = length;
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.ownerRef, disposing);
        pLockBegin = null;
        size = 0;
        base.Dispose(disposing);
    }

    public void* Address => pLockBegin;

    public long Size => size;

    public MemoryProtection Protection => MemoryProtection.ReadWrite;
}
