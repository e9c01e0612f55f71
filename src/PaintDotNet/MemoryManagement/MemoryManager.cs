/*
 * Acts as the process-wide entry point that owns a default allocator over the process heap and a
 * virtual memory allocator. The single instance is exposed through a proxy created with
 * DisposeSelfOnFinalDispose. Dispose frees both allocators only on the disposing path. CreateHeap
 * builds a new private heap that is owned by the returned allocator.
 */
#nullable enable

using PaintDotNet.ComponentModel;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.MemoryManagement;

internal sealed class MemoryManager
    : RefTrackedObject,
      IMemoryManager
{
    private static readonly IMemoryManager instance = new MemoryManager().CreateProxy<IMemoryManager>(ObjectRefProxyOptions.Default | ObjectRefProxyOptions.DisposeSelfOnFinalDispose);
    public static IMemoryManager Instance => instance;

    private HeapAllocator defaultHeap;
    private VirtualMemoryAllocator virtualMemoryAllocator;

    public MemoryManager()
    {
        // The process heap is passed with ownsHeap false, so disposing the allocator never
        // destroys it.
        defaultHeap = new HeapAllocator(GetProcessHeap(), false);
        virtualMemoryAllocator = new VirtualMemoryAllocator();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            DisposableUtil.Free(ref defaultHeap);
            DisposableUtil.Free(ref virtualMemoryAllocator);
        }

        base.Dispose(disposing);
    }

    public IVirtualMemoryAllocator VirtualMemoryAllocator => virtualMemoryAllocator;

    public IAllocator DefaultHeap => defaultHeap;

    public IAllocator CreateHeap()
    {
        var hHeap = HeapCreate(0, dwInitialSize: default, dwMaximumSize: default);

        try
        {
            var allocator = new HeapAllocator(hHeap, true);
            // Clearing hHeap once the allocator owns it means the finally block destroys the heap
            // only if the constructor threw.
            hHeap = default;
            return allocator;
        }
        finally
        {
            if (hHeap != default)
            {
                HeapDestroy(hHeap);
                hHeap = default;
            }
        }
    }
}
