/*
 * Exception for the Direct2D1Error.UnsupportedVersion code. Each of its four constructors passes
 * that fixed code to the Direct2D1Exception base, along with whichever optional message and inner
 * exception the caller gave.
 */
using System;

namespace PaintDotNet.Direct2D1
{
    public sealed class UnsupportedDirect2DVersionException : Direct2D1Exception
    {
        public UnsupportedDirect2DVersionException()
            : base(Direct2D1Error.UnsupportedVersion)
        {
        }

        public UnsupportedDirect2DVersionException(string? message)
            : base(Direct2D1Error.UnsupportedVersion, message)
        {
        }

        public UnsupportedDirect2DVersionException(Exception? innerException)
            : base(Direct2D1Error.UnsupportedVersion, innerException)
        {
        }

        public UnsupportedDirect2DVersionException(string? message, Exception? innerException)
            : base(Direct2D1Error.UnsupportedVersion, message, innerException)
        {
        }
    }
}
