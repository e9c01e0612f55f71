/*
 * InteropException subtype for a requested element that was not found. Every constructor ends in
 * the two-argument one, which passes InteropError.ElementNotFound to the base, so Error and
 * HResult always report that code.
 */
using System;

namespace PaintDotNet.Interop
{
    /// <summary>
    /// An exception that indicates that a requested element was not found.
    /// </summary>
    public sealed class ElementNotFoundException
        : InteropException
    {
        /// <summary>
        /// Null message and inner exception; the base class supplies its default message.
        /// </summary>
        public ElementNotFoundException()
            : this(null, null)
        {
        }

        public ElementNotFoundException(string? message)
            : this(message, null)
        {
        }

        public ElementNotFoundException(Exception? innerException)
            : this(null, innerException)
        {
        }

        public ElementNotFoundException(string? message, Exception? innerException)
            : base(
                message,
                innerException,
                InteropError.ElementNotFound)
        {
        }
    }
}
