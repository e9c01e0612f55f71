/*
 * Provides the process-wide memory manager: one proxied instance exposes an allocator over the
 * process default heap, a virtual-memory allocator and a factory for private heaps. The default
 * heap is wrapped with ownsHeap false, so disposing it never destroys the process heap. Heaps from
 * CreateHeap are owned and are destroyed when their allocator is disposed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.MemoryManagement;
using PaintDotNet.MemoryManagement.Proxies;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.SystemLayer.MemoryManagement
{
    internal sealed class MemoryManager
        : RefTrackedObject,
          IMemoryManager
    {
        private static readonly IMemoryManager instance = new IMemoryManagerProxy(new MemoryManager(), ObjectRefProxyOptions.All);

        public static IMemoryManager Instance => instance;

        public MemoryManager()
        {
            this.defaultHeap = new HeapAllocator(GetProcessHeap(), false);
            this.virtualMemoryAllocator = new VirtualMemoryAllocator();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposableUtil.Free(ref this.defaultHeap);
                DisposableUtil.Free(ref this.virtualMemoryAllocator);
            }

            base.Dispose(disposing);
        }

        public IVirtualMemoryAllocator VirtualMemoryAllocator => this.virtualMemoryAllocator;
        public IAllocator DefaultHeap => this.defaultHeap;

        public IAllocator CreateHeap()
        {
            // Zero flags and a zero maximum size ask Win32 for a growable heap.
            HANDLE hHeap = HeapCreate(0, 0, 0);

            try
            {
                var heap = new HeapAllocator(hHeap, true);
                // Cleared once the allocator owns the handle, so the finally destroys the heap
                // only if the constructor threw.
                hHeap = HANDLE.NULL;
                return heap;
            }
            finally
            {
                if (hHeap != HANDLE.NULL)
                {
                    HeapDestroy(hHeap);
                    hHeap = HANDLE.NULL;
                }
            }
        }

        private HeapAllocator? defaultHeap;
        private VirtualMemoryAllocator? virtualMemoryAllocator;
    }
}
