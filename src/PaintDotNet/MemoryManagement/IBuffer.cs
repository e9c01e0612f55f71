using PaintDotNet.ComponentModel;

namespace PaintDotNet.MemoryManagement
{
    /// <summary>
    /// Represents a buffer of memory.
    /// </summary>
    /// <remarks>
    /// Users may access the buffer by using one of the <see cref="Lock(long, long, BufferAccess)"/>
    /// methods, or by calling <see cref="IBufferSource.CopyData"/>.
    /// </remarks>
    internal interface IBuffer
        : IBufferSource
    {
        /// <summary>
        /// Gets the current access allowed to the buffer.
        /// </summary>
        BufferAccess Access { get; }

        /// <summary>
        /// Locks this memory buffer, providing access to the underlying memory.
        /// </summary>
        /// <param name="startOffset">The offset of the start of memory to map for access to this buffer.</param>
        /// <param name="length">The length of the memory to access, starting at <paramref name="startOffset"/>.</param>
        /// <param name="requestedAccess">
        /// The type of memory access being requested. This value must be compatible with <see cref="Access"/>, otherwise an
        /// exception will be thrown. (e.g. if the object was created with <see cref="BufferAccess.Read"/>, then
        /// <paramref name="requestedAccess"/> can only be <see cref="BufferAccess.Read"/> as well.)
        /// </param>
        /// <returns>A disposable object that manages the lifetime of the mapped memory buffer.</returns>
        IBufferLock Lock(long startOffset, long length, BufferAccess requestedAccess);
    }
}
