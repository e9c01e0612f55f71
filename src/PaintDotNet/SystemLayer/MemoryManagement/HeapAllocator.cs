/*
 * Wraps a Win32 heap handle as an allocator: Allocate passes each request to a new HeapBuffer,
 * which reads the handle back through Handle. When ownsHeap is true, disposal destroys the heap
 * with HeapDestroy and throws the Win32 error if that fails; otherwise the handle is only cleared.
 */
using System.Runtime.InteropServices;
using PaintDotNet.Collections;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using PaintDotNet.MemoryManagement;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer.MemoryManagement
{
    using Windows = TerraFX.Interop.Windows.Windows;
    internal sealed class HeapAllocator
        : RefTrackedObject,
          IAllocator
    {
        private HANDLE hHeap;
        private readonly bool ownsHeap;

        public HeapAllocator(HANDLE hHeap, bool ownsHeap)
        {
            this.hHeap = hHeap;
            this.ownsHeap = ownsHeap;
        }

        protected override void Dispose(bool disposing)
        {
            if (this.ownsHeap && this.hHeap != HANDLE.NULL)
            {
                bool success = Windows.HeapDestroy(this.hHeap);

                if (!success)
                {
                    int error = Marshal.GetLastSystemError();
                    WindowsUtil.ThrowWin32Error("HeapDestroy() returned FALSE", error);
                }
            }

            // Reached only if HeapDestroy succeeded or was skipped; after this, Handle returns
            // NULL.
            this.hHeap = HANDLE.NULL;
            base.Dispose(disposing);
        }

        internal HANDLE Handle => this.hHeap;

        public IBuffer Allocate(long size, AllocationOptions options)
        {
            return new HeapBuffer(this, size, options);
        }
    }
}
