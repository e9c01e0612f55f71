/*
 * Reserves and commits one region of virtual memory with a chosen page protection and exposes it
 * as a buffer. The constructor adds GC memory pressure for the size, and Dispose releases the
 * region and removes that pressure. VirtualMemoryLock objects raise lockCount while they exist,
 * and DisregardContents does nothing while any lock is held. Setting Protection reprotects the
 * whole region, and Access is derived from it.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using System;
using System.Runtime.InteropServices;
using System.Threading;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.MemoryManagement;

internal sealed unsafe class VirtualMemory
    : RefTrackedObject,
      IVirtualMemory
{
    private void* pBuffer;
    private long size;
    private int lockCount;

    private MemoryProtection protection;

    public VirtualMemory(long size, AllocationOptions options, MemoryProtection protection)
    {
        Validate.IsPositive(size, nameof(size));
        // MEM_RESERVE together with MEM_COMMIT reserves and commits in one call, and the
        // MemoryProtection value is passed straight through as the page protection flags.
        this.pBuffer = VirtualAlloc(null, unchecked((nuint)size), MEM_RESERVE | MEM_COMMIT, unchecked((uint)protection));
        this.protection = protection;

        if (this.pBuffer == null)
        {
            int lastError = Marshal.GetLastSystemError();

            string errorMessage;
            try
            {
                errorMessage = $"VirtualAlloc() returned NULL (requestedSize = {size:N0} bytes)";
            }
            catch (OutOfMemoryException)
            {
                errorMessage = "VirtualAlloc() returned NULL";
            }

            WindowsUtil.ThrowWin32Error(errorMessage, lastError);
        }

        this.size = size;
        GCUtil.AddMemoryPressure(this.size);
    }

    protected override void Dispose(bool disposing)
    {
        try
        {
            if (pBuffer != null)
            {
                // With MEM_RELEASE the size must be 0 and the whole region starting at pBuffer is
                // freed; the result is discarded.
                _ = VirtualFree(pBuffer, 0, MEM_RELEASE);
            }
        }
        finally
        {
            pBuffer = null;

            // Zeroing size before removing pressure makes a repeated Dispose a no-op for the GC
            // accounting.
            long origSize = size;
            size = 0;

            if (origSize > 0)
            {
                GCUtil.RemoveMemoryPressure(origSize);
            }
        }

        base.Dispose(disposing);
    }

    internal void IncrementLockCount()
    {
        _ = Interlocked.Increment(ref this.lockCount);
    }

    internal void DecrementLockCount()
    {
        // A count below zero means more decrements than increments, and that case throws.
        if (Interlocked.Decrement(ref this.lockCount) < 0)
        {
            throw new InternalErrorException("Unbalanced calls to Increment/DecrementLockCount()");
        }
    }

    public BufferAccess Access
    {
        get
        {
            MemoryProtection protection = Protection;

            // Example: a region set to ReadOnly reports Read, so a lock that requests ReadWrite is
            // refused.
            return protection switch
            {
                MemoryProtection.NoAccess => BufferAccess.None,
                MemoryProtection.ReadOnly => BufferAccess.Read,
                MemoryProtection.ReadWrite => BufferAccess.ReadWrite,
                _ => throw ExceptionUtil.InvalidEnumArgumentException(protection, nameof(Protection)),
            };
        }
    }

    public long Size => size;

    public MemoryProtection Protection
    {
        get => this.protection;

        set
        {
            uint oldProtect;

            if (!VirtualProtect(this.pBuffer, unchecked((nuint)this.size), unchecked((uint)value), &oldProtect))
            {
                int lastError = Marshal.GetLastSystemError();
                WindowsUtil.ThrowWin32Error("VirtualProtect() returned FALSE", lastError);
            }

            // The new value is stored only after VirtualProtect succeeds, so a failure leaves the
            // old protection recorded.
            this.protection = value;
        }
    }

    public void DisregardContents()
    {
        if (this.lockCount == 0)
        {
            // MEM_RESET tells the OS that the pages' contents are no longer needed, so it may
            // discard them instead of writing them out. The region stays committed, but its
            // contents are undefined afterwards.
            _ = VirtualAlloc(this.pBuffer, unchecked((nuint)this.size), MEM_RESET, PAGE_NOACCESS);
        }
    }

    public IBufferLock Lock(long startOffset, long length, BufferAccess requestedAccess)
    {
        // The range is checked here, and the lock constructor then checks the requested access.
        Validate.Begin().IsRangeValid(size, startOffset, length, "this").Check();

        return new VirtualMemoryLock(this, this.pBuffer, startOffset, length, requestedAccess);
    }

    public void CopyData(void* pDstBuffer, long startOffset, long length)
    {
        Validate.Begin().IsNotNull(pDstBuffer, nameof(pDstBuffer)).IsRangeValid(size, startOffset, length, "this").Check();

        var pSrcBuffer = (void*)((nint)this.pBuffer + startOffset);
        BufferUtil.Copy(pDstBuffer, pSrcBuffer, length);
    }
}
