/*
 * Wraps one block of Windows virtual memory that is reserved and committed with VirtualAlloc and
 * reported to the GC as memory pressure until Dispose frees it. Readers reach the memory through
 * VirtualMemoryLock objects, which raise and lower the shared lockCount; DisregardContents does
 * nothing while that count is above zero. The Protection setter changes page protection for the
 * whole block, and Access turns the current protection into the BufferAccess that locks are
 * checked against. CopyData copies a range out directly, without taking a lock.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using TerraFX.Interop.Windows;
using WW = TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.SystemLayer.MemoryManagement
{
    internal sealed class VirtualMemory
        : RefTrackedObject,
          PaintDotNet.MemoryManagement.IVirtualMemory
    {
        private unsafe void* pBuffer;
        private long size;
        private int lockCount;
        private PaintDotNet.MemoryManagement.MemoryProtection protection;

        public unsafe VirtualMemory(long size, AllocationOptions options, PaintDotNet.MemoryManagement.MemoryProtection protection)
        {
            // Zero and negative sizes are rejected before any allocation is attempted.
            Validate.IsPositive(size, "size");

            // Reserve and commit happen in one call, so the whole range is backed and usable at
            // once; the protection enum is cast straight to the Win32 page-protection flags.
            this.pBuffer = WW.VirtualAlloc(
                pAddress: null,
                dwSize: (nuint)size,
                flAllocationType: (uint)(MEM.MEM_RESERVE | MEM.MEM_COMMIT),
                flProtect: (uint)protection);

            this.protection = protection;

            if (pBuffer == null)
            {
                // The error code is read before the message string is built, so the work of
                // building the message cannot replace it.
                var lastSystemError = Marshal.GetLastSystemError();

                string message;

                try
                {
                    message = $"VirtualAlloc() returned NULL (requestedSize = {size.ToString("N0")} bytes)";
                }
                catch (OutOfMemoryException)
                {
                    // If we can't construct the message because of restricted memory, we just won't
                    // reveal the size of the VirtualAlloc() attempt as part of the exception.
                    message = "VirtualAlloc() returned NULL";
                }

                WindowsUtil.ThrowWin32Error(message, lastSystemError);
            }

            // Size and memory pressure are recorded only after the allocation succeeds, so
            // Dispose's oldSize > 0 check removes exactly the pressure that was added.
            this.size = size;
            GCUtil.AddMemoryPressure(this.size);
        }

        protected override unsafe void Dispose(bool disposing)
        {
            try
            {
                if (pBuffer != null)
                {
                    // With MEM_RELEASE, dwSize must be 0, and the whole region returned by
                    // VirtualAlloc is freed.
                    _ = WW.VirtualFree(
                        pAddress: pBuffer,
                        dwSize: 0,
                        dwFreeType: (uint)(MEM.MEM_RELEASE));
                }
            }
            finally
            {
                // Clearing the pointer and size in finally means a second Dispose neither frees
                // the block again nor removes the pressure twice.
                this.pBuffer = null;

                var oldSize = this.size;
                this.size = 0;

                if (oldSize > 0)
                {
                    GCUtil.RemoveMemoryPressure(oldSize);
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Interlocked keeps the count exact when locks are created or disposed concurrently.
        /// </summary>
        internal void IncrementLockCount()
        {
            _ = Interlocked.Increment(ref this.lockCount);
        }

        internal void DecrementLockCount()
        {
            var newLockCount = Interlocked.Decrement(ref this.lockCount);

            // A result below zero means there was a decrement with no matching increment, e.g. 0 →
            // -1.
            if (newLockCount < 0)
            {
                throw new InternalErrorException("Unbalanced calls to Increment/DecrementLockCount()");
            }
        }

        public PaintDotNet.MemoryManagement.BufferAccess Access
        {
            get
            {
                var protection = this.Protection;

                // Any protection value other than these three throws instead of being mapped.
                switch (protection)
                {
                    case PaintDotNet.MemoryManagement.MemoryProtection.NoAccess:
                        return PaintDotNet.MemoryManagement.BufferAccess.NoAccess;

                    case PaintDotNet.MemoryManagement.MemoryProtection.ReadOnly:
                        return PaintDotNet.MemoryManagement.BufferAccess.ReadOnly;

                    case PaintDotNet.MemoryManagement.MemoryProtection.ReadWrite:
                        return PaintDotNet.MemoryManagement.BufferAccess.ReadWrite;

                    default:
                        throw ExceptionUtil.InvalidEnumArgumentException(protection, "Protection");
                }
            }
        }

        public long Size => this.size;

        public unsafe PaintDotNet.MemoryManagement.MemoryProtection Protection 
        {
            get => this.protection;

            set
            {
                uint flOldProtect;
                // The change covers the whole block, from pBuffer for size bytes.
                if (!WW.VirtualProtect(lpAddress: this.pBuffer, dwSize: (nuint)this.size, (uint)value, &flOldProtect))
                {
                    var lastSystemError = Marshal.GetLastSystemError();
                    WindowsUtil.ThrowWin32Error("VirtualProtect() returned FALSE", lastSystemError);
                }

                // The field is updated only after VirtualProtect succeeds, so a failed change
                // leaves Protection reporting the old value.
                this.protection = value;
            }
        }

        // only tells the OS that the contents of the buffer are not needed anymore
        public unsafe void DisregardContents()
        {
            // While any lock is open the contents are kept, so a holder of Address does not see
            // its data discarded; MEM_RESET leaves the pages committed but tells the OS their
            // contents need not be preserved.
            if (lockCount == 0)
            {
                WW.VirtualAlloc(
                    pAddress: pBuffer,
                    dwSize: (nuint)this.size,
                    flAllocationType: (uint)(MEM.MEM_RESET),
                    flProtect: (uint)PAGE.PAGE_NOACCESS);
            }
        }

        public unsafe PaintDotNet.MemoryManagement.IBufferLock Lock(long startOffset, long length, PaintDotNet.MemoryManagement.BufferAccess requestedAccess)
        {
            // The range must fit inside the block, e.g. size 100 with offset 90 and length 20 is
            // rejected.
            Validate.Begin().IsRangeValid(this.size, startOffset, length, "this").Check();

            // The check of requestedAccess against Access happens in the lock's constructor.
            return new VirtualMemoryLock(this, this.pBuffer, startOffset, length, requestedAccess);
        }

        public unsafe void CopyData(void* pDstBuffer, long startOffset, long length)
        {
            Validate.Begin().IsNotNull(pDstBuffer, "pDstBuffer").IsRangeValid(this.size, startOffset, length, "this").Check();

            // The source is the block base plus startOffset; length bytes are then copied from
            // there.
            var pSrcBuffer = (void*)((nint)this.pBuffer + (nint)startOffset);

            BufferUtil.Copy(pDstBuffer, pSrcBuffer, length);
        }
    }
}
