/*
 * Exception carrying the Direct2D1Error.Win32Error code. The shorter constructors fill missing
 * arguments with null and chain to the two-argument one, so the base always receives the code, a
 * message and an inner exception.
 */
using System;

namespace PaintDotNet.Direct2D1
{
    public sealed class Win32ErrorException : Direct2D1Exception
    {
        public Win32ErrorException()
            : this(null, null)
        {
        }

        public Win32ErrorException(string? message)
            : this(message, null)
        {
        }

        public Win32ErrorException(Exception? innerException)
            : this(null, innerException)
        {
        }

        public Win32ErrorException(string? message, Exception? innerException)
            : base(Direct2D1Error.Win32Error, message, innerException)
        {
        }
    }
}
