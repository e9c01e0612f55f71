using PaintDotNet.ComponentModel;

namespace PaintDotNet.MemoryManagement
{
    /// <summary>
    /// Allocates memory buffers.
    /// </summary>
    internal interface IAllocator
        : IObjectRef
    {
        /// <summary>
        /// Allocates a new buffer.
        /// </summary>
        /// <param name="size">The size in bytes of the new buffer.</param>
        /// <param name="options">Options for allocating the memory buffer.</param>
        /// <returns>The buffer that was allocated.</returns>
        IBuffer Allocate(
            long size,
            AllocationOptions options = AllocationOptions.Default);
    }
}
