/*
 * Locks a range of a VirtualMemory region for direct access. The constructor refuses any access
 * the region does not grant, then increments the region's lock count and takes a reference so the
 * region outlives the lock; Dispose undoes both. Protection reads the region's current value, so a
 * later change shows through.
 */
#nullable enable

using PaintDotNet.ComponentModel;
using System;
using static PaintDotNet.MemoryManagement.MemoryManagementObjectRefExtensionsInternal;

namespace PaintDotNet.MemoryManagement;

internal sealed unsafe class VirtualMemoryLock
    : RefTrackedObject,
      IBufferLock
{
    private VirtualMemory? buffer;
    private IVirtualMemory? bufferRef;
    private void* pLockBegin;
    private long size;

    public VirtualMemoryLock(VirtualMemory buffer, void* pBuffer, long startOffset, long length, BufferAccess requestedAccess)
    {
        // They must all be allowed for locking
        BufferAccess availableAccess = buffer.Access;
        // HasFlag needs every requested bit to be present. For example, ReadWrite on a Read region
        // fails, while Read on a ReadWrite region passes.
        if (!availableAccess.HasFlag(requestedAccess))
        {
            throw new InvalidOperationException($"{requestedAccess} access was requested for a buffer that only allows {availableAccess} access");
        }

        this.buffer = buffer;
        this.buffer.IncrementLockCount();
        this.bufferRef = this.buffer.CreateRef();

        pLockBegin = (void*)((nint)pBuffer + startOffset);
        this.size = length;
    }

    protected override void Dispose(bool disposing)
    {
        this.buffer?.DecrementLockCount();
        DisposableUtil.Free(ref this.bufferRef, disposing);

        // Clearing buffer makes a second Dispose skip the decrement.
        buffer = default;
        pLockBegin = null;
        size = 0;
        base.Dispose(disposing);
    }

    public void* Address => pLockBegin;

    public long Size => size;

    public MemoryProtection Protection => buffer!.Protection;
}
