using PaintDotNet.ComponentModel;

namespace PaintDotNet.MemoryManagement
{
    /// <summary>
    /// Represents a locked memory buffer, created by using <see cref="IBuffer.Lock(long, long, BufferAccess)"/>.
    /// </summary>
    internal interface IBufferLock
        : IObjectRef
    {
        /// <summary>
        /// Gets the address where this memory buffer has been mapped into the process' address space.
        /// Users should not access memory outside of the range starting at <see cref="Address"/> and having
        /// a size of <see cref="Size"/> bytes.
        /// </summary>
        unsafe void* Address { get; }

        /// <summary>
        /// Gets the size in bytes of the memory buffer mapped at <see cref="Address"/>.
        /// </summary>
        long Size { get; }

        /// <summary>
        /// Gets the memory access to apply to the pages.
        /// </summary>
        MemoryProtection Protection { get; }
    }
}
