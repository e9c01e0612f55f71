/*
 * InteropException subtype raised when an invalid handle is used. Each constructor chains into the
 * two-argument form, which passes InteropError.InvalidHandle, so HResult and Error always carry
 * that code.
 */
using System;

namespace PaintDotNet.Interop
{
    /// <summary>
    /// An <see cref="Exception"/> that indicates that an invalid handle was used.
    /// </summary>
    public sealed class InvalidHandleException
        : InteropException
    {
        /// <summary>
        /// Chains with null message and inner exception.
        /// </summary>
        public InvalidHandleException()
            : this(null, null)
        {
        }

        public InvalidHandleException(string? message)
            : this(message, null)
        {
        }

        public InvalidHandleException(Exception? innerException)
            : this(null, innerException)
        {
        }

        public InvalidHandleException(string? message, Exception? innerException)
            : base(
                message,
                innerException,
                InteropError.InvalidHandle)
        {
        }
    }
}
