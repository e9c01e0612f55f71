using PaintDotNet.ComponentModel;

namespace PaintDotNet.MemoryManagement
{
    /// <summary>
    /// Provides access to Paint.NET's memory management capabilities.
    /// </summary>
    internal interface IMemoryManager
        : IObjectRef
    {
        /// <summary>
        /// The virtual memory allocator.
        /// </summary>
        IVirtualMemoryAllocator VirtualMemoryAllocator { get; }

        /// <summary>
        /// The default heap. Within Paint.NET, all heap allocations should go here.
        /// </summary>
        IAllocator DefaultHeap { get; }

        /// <summary>
        /// Creates a new, private heap allocator.
        /// </summary>
        /// <returns>The created heap allocator. It must be disposed when no longer needed, which will also free allocated memory.</returns>
        IAllocator CreateHeap();
    }
}
