using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.MemoryManagement
{
    /// <summary>
    /// Specifies flags to be used with <see cref="IBuffer.Lock(long, long, BufferAccess)"/>.
    /// </summary>
    [Flags]
    internal enum BufferAccess
    {
        /// <summary>
        /// No access. This value cannot be used with <see cref="IBuffer.Lock(long, long, BufferAccess)"/>.
        /// </summary>
        [SuppressMessage("Design", "CA1008:Enums should have zero value", Justification = "Flags enum")]
        None = 0,

        /// <summary>
        /// Read access. Users may read from the memory buffer.
        /// </summary>
        Read = 1 << 0,

        /// <summary>
        /// Write access. Users may write to the memory buffer.
        /// </summary>
        Write = 1 << 1,

        /// <summary>
        /// Both read and write access. Users may both read from and write to the memory buffer.
        /// </summary>
        ReadWrite = Read | Write,
    }
}
