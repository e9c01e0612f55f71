/*
 * Allocates one block from a HeapAllocator's heap and exposes it as a read-write buffer. The
 * constructor validates its input, takes a reference on the allocator, calls HeapAlloc and reports
 * the size to the GC as memory pressure, and Dispose undoes each step. Lock and CopyData both
 * address bytes as pBuffer plus an offset.
 */
#nullable enable

using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using System;
using System.Runtime.InteropServices;
using static PaintDotNet.MemoryManagement.MemoryManagementObjectRefExtensionsInternal;
using static TerraFX.Interop.Windows.Windows;
using HANDLE = TerraFX.Interop.Windows.HANDLE;

namespace PaintDotNet.MemoryManagement;

internal sealed unsafe class HeapBuffer
    : RefTrackedObject,
      IBuffer
{
    private IAllocator ownerRef;
    private HANDLE hHeap;
    private void* pBuffer;
    private long size;

    public HeapBuffer(HeapAllocator heap, long size, AllocationOptions options)
    {
        // Size must be greater than zero, so a zero-byte request is rejected before any native
        // call.
        Validate.Begin().IsNotNull(heap, nameof(heap)).IsPositive(size, nameof(size)).Check();

        ownerRef = heap.CreateRef();
        this.hHeap = heap.Handle;

        uint dwFlags = 0;

        if (options.IsZeroFill())
        {
            dwFlags |= HEAP_ZERO_MEMORY;
        }

        // The long size is cast unchecked to nuint, and the heap flags come only from the
        // zero-fill option.
        pBuffer = HeapAlloc(hHeap, dwFlags, unchecked((nuint)size));

        if (pBuffer == null)
        {
            int lastError = Marshal.GetLastSystemError();

            string errorMessage;
            // Formatting the size can itself allocate and fail when memory is exhausted, so a
            // fixed message is the fallback.
            try
            {
                errorMessage = $"HeapAlloc() returned NULL (requestedSize = {size:N0} bytes)";
            }
            catch (OutOfMemoryException)
            {
                errorMessage = "HeapAlloc() returned NULL";
            }

            WindowsUtil.ThrowWin32Error(errorMessage, lastError);
        }

        // Size is stored only after a successful allocation, so Dispose never removes pressure
        // that was not added.
        this.size = size;
        GCUtil.AddMemoryPressure(this.size);
    }

    protected override void Dispose(bool disposing)
    {
        try
        {
            if (pBuffer != null)
            {
                if (!HeapFree(hHeap, 0, pBuffer))
                {
                    int lastError = Marshal.GetLastSystemError();
                    WindowsUtil.ThrowWin32Error("HeapFree() returned FALSE", lastError);
                }
            }

            // The allocator reference is released only after the block is freed, which keeps the
            // heap alive until then.
            DisposableUtil.Free(ref this.ownerRef, disposing);
        }
        finally
        {
            pBuffer = null;
            hHeap = HANDLE.NULL;

            // Capturing and zeroing size first means a second Dispose finds 0 and does not remove
            // pressure twice.
            long origSize = size;
            size = 0;

            if (origSize > 0)
            {
                GCUtil.RemoveMemoryPressure(origSize);
            }
        }

        base.Dispose(disposing);
    }

    public BufferAccess Access => BufferAccess.ReadWrite;

    public long Size => size;

    public IBufferLock Lock(long startOffset, long length, BufferAccess requestedAccess)
    {
        // RequestedAccess is not consulted here, because Access is always ReadWrite.
        return new HeapBufferLock(this, pBuffer, startOffset, length);
    }

    public void CopyData(void* pDstBuffer, long startOffset, long length)
    {
        // The unsafe reference keeps this buffer alive during the copy. Example: with size 64,
        // startOffset 16 and length 32, bytes 16 through 47 are copied.
        using var xthis = this.CreateUnsafeRef();

        Validate.Begin().IsNotNull(pDstBuffer, nameof(pDstBuffer)).IsRangeValid(size, startOffset, length, "this").Check();

        void* pSrcBuffer = (void*)((nint)pBuffer + startOffset);
        BufferUtil.Copy(pDstBuffer, pSrcBuffer, unchecked((ulong)length));
    }
}
