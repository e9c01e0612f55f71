/*
 * InteropException subtype for an invalid window handle. All four constructors chain into the
 * two-argument form, which passes InteropError.InvalidWindowHandle to the base, so Error always
 * reports that code regardless of the message or inner exception.
 */
using System;

namespace PaintDotNet.Interop
{
    /// <summary>
    /// An <see cref="Exception"/> that indicates that an invalid window handle was used.
    /// </summary>
    public sealed class InvalidWindowHandleException
        : InteropException
    {
        /// <summary>
        /// Null message and inner exception; the code is still fixed.
        /// </summary>
        public InvalidWindowHandleException()
            : this(null, null)
        {
        }

        public InvalidWindowHandleException(string? message)
            : this(message, null)
        {
        }

        public InvalidWindowHandleException(Exception? innerException)
            : this(null, innerException)
        {
        }

        public InvalidWindowHandleException(string? message, Exception? innerException)
            : base(
                message,
                innerException,
                InteropError.InvalidWindowHandle)
        {
        }
    }
}
