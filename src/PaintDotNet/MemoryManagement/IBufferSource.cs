using PaintDotNet.ComponentModel;

namespace PaintDotNet.MemoryManagement
{
    /// <summary>
    /// Represents a source of buffers that users may copy data from.
    /// </summary>
    /// <remarks>
    /// Users may only copy data from an instance of this type, they may not create an instance of
    /// <see cref="IBufferLock"/> and thus cannot be granted pointer-level access. If users require
    /// pointer-level access to a buffer, use <see cref="IBuffer"/> instead of this type.
    /// </remarks>
    /// <seealso cref="IBuffer"/>
    internal interface IBufferSource
        : IObjectRef
    {
        /// <summary>
        /// Gets the size of the underlying buffer.
        /// </summary>
        long Size { get; }

        /// <summary>
        /// Copies data from the buffer.
        /// </summary>
        /// <param name="pDstBuffer">The buffer to copy data into.</param>
        /// <param name="startOffset">The offset to start copying data from.</param>
        /// <param name="length">The number of bytes to copy.</param>
        unsafe void CopyData(void* pDstBuffer, long startOffset, long length);
    }
}
