/*
 * Extends the allocator with the page size and allocation granularity. Its Allocate overloads
 * return virtual memory, and one takes a page protection; the one without protection hides the
 * base Allocate.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.MemoryManagement
{
    internal interface IVirtualMemoryAllocator
        : IAllocator
    {
        int PageSize { get; }

        int AllocationGranularity { get; }

        new IVirtualMemory Allocate(
            long size,
            AllocationOptions options = AllocationOptions.Default);

        IVirtualMemory Allocate(
            long size,
            MemoryProtection protection,
            AllocationOptions options = AllocationOptions.Default);
    }
}
