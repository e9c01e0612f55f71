/*
 * InteropException subtype for a buffer that is too small. Every constructor chains into the
 * two-argument form, which fixes the code at InteropError.InsufficientBuffer, so Error always
 * reads back that value whatever message or inner exception is given.
 */
using System;

namespace PaintDotNet.Interop
{
    /// <summary>
    /// An <see cref="Exception"/> that indicates that the provided buffer is too small.
    /// </summary>
    public sealed class InsufficientBufferException
        : InteropException
    {
        /// <summary>
        /// No message and no inner exception; the code is still InsufficientBuffer.
        /// </summary>
        public InsufficientBufferException()
            : this(null, null)
        {
        }

        public InsufficientBufferException(string? message)
            : this(message, null)
        {
        }

        public InsufficientBufferException(Exception? innerException)
            : this(null, innerException)
        {
        }

        public InsufficientBufferException(string? message, Exception? innerException)
            : base(
                message,
                innerException,
                InteropError.InsufficientBuffer)
        {
        }
    }
}
