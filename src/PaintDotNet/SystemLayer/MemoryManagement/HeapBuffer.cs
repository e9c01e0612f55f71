/*
 * Owns one block taken from a HeapAllocator's heap with HeapAlloc and returned with HeapFree on
 * disposal. The constructor takes a reference on the allocator and reports the block size to the
 * GC as memory pressure, which disposal removes. Lock hands out a HeapBufferLock pointing into the
 * block, and CopyData copies a checked byte range out of it.
 */
using System.Runtime.InteropServices;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.MemoryManagement;
using PaintDotNet.Runtime;
using TerraFX.Interop.Windows;
using static PaintDotNet.MemoryManagement.MemoryManagementObjectRefExtensions;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.SystemLayer.MemoryManagement
{
    using Windows = TerraFX.Interop.Windows.Windows;
    internal sealed unsafe class HeapBuffer
        : RefTrackedObject,
          IBuffer
    {
        /// <summary>
        /// Reference taken on the allocator in the constructor and released in Dispose only after
        /// HeapFree has run.
        /// </summary>
        private IAllocator ownerRef;

        private HANDLE hHeap;
        private void* pBuffer; // pointer to allocated memory
        private long size;

        public HeapBuffer(HeapAllocator heap, long size, AllocationOptions options)
        {
            Validate.Begin().IsNotNull(heap, nameof(heap)).IsPositive(size, nameof(size)).Check();

            this.ownerRef = ((IAllocator)heap).CreateRef();

            this.hHeap = heap.Handle;
            var flags = 0u;

            // Zeroing is left to HeapAlloc through the HEAP_ZERO_MEMORY flag rather than done
            // after the call.
            if (options.IsZeroFill())
            {
                flags |= HEAP_ZERO_MEMORY;
            }

            // Validation above guarantees size is positive, so the cast to nuint keeps its value.
            this.pBuffer = HeapAlloc(hHeap, flags, (nuint)size);

            if (pBuffer == null)
            {
                int error = Marshal.GetLastSystemError();
                string message;

                // Formatting the size allocates a string; if that itself runs out of memory, a
                // message without the size is used so the Win32 error still surfaces.
                try
                {
                    message = $"HeapAlloc() returned NULL (requestedSize = {size.ToString("N0")} bytes)";
                }
                catch (OutOfMemoryException)
                {
                    message = $"HeapAlloc() returned NULL";
                }

                WindowsUtil.ThrowWin32Error(message, error);
            }

            // Set only after a successful allocation, so a constructor that throws leaves size at
            // 0 and Dispose removes no pressure for it.
            this.size = size;
            GCUtil.AddMemoryPressure(this.size);
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (pBuffer != null)
                {
                    bool success = Windows.HeapFree(hHeap, 0, pBuffer);

                    if (!success)
                    {
                        int error = Marshal.GetLastSystemError();
                        WindowsUtil.ThrowWin32Error("HeapFree() returned FALSE", error);
                    }
                }

                DisposableUtil.Free(ref this.ownerRef, disposing);
            }
            finally
            {
                // Runs even when HeapFree fails and throws, so the fields are cleared and the
                // pressure added by the constructor is removed exactly once; a second Dispose sees
                // size 0 and a null pointer and does nothing here.
                pBuffer = null;
                hHeap = HANDLE.NULL;
                var oldSize = this.size;
                this.size = 0;

                if (oldSize > 0)
                {
                    GCUtil.RemoveMemoryPressure(oldSize);
                }
            }

            base.Dispose(disposing);
        }

        public BufferAccess Access => BufferAccess.ReadWrite;
        public long Size => this.size;

        public IBufferLock Lock(long startOffset, long length, BufferAccess requestedAccess)
        {
            // The lock takes its own reference on this buffer and records the block pointer plus
            // offset; it always reports read-write.
            return new HeapBufferLock(this, this.pBuffer, startOffset, length);
        }

        public void CopyData(void* pDstBuffer, long startOffset, long length)
        {
            using UnsafeObjectRef thisRef = ((IObjectRef)this).CreateUnsafeRef();

            // Example: with size 100, startOffset 90 and length 20 the range runs past the end and
            // Check throws before any copy.
            Validate
                .Begin()
                .IsNotNull(pDstBuffer, nameof(pDstBuffer))
                .IsRangeValid(this.size, startOffset, length, "this")
                .Check();

            // The source address is the block start advanced by startOffset bytes.
            void* pSrc = (byte*)pBuffer + startOffset;
            BufferUtil.Copy(pDstBuffer, pSrc, (ulong)length);
        }
    }
}
