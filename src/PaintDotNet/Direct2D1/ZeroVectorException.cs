/*
 * Exception for the Direct2D1Error.ZeroVector code. Every constructor forwards that fixed code to
 * the Direct2D1Exception base, along with any message and inner exception supplied.
 */
using System;

namespace PaintDotNet.Direct2D1
{
    public sealed class ZeroVectorException : Direct2D1Exception
    {
        public ZeroVectorException()
            : base(Direct2D1Error.ZeroVector)
        {
        }

        public ZeroVectorException(string? message)
            : base(Direct2D1Error.ZeroVector, message)
        {
        }

        public ZeroVectorException(Exception? innerException)
            : base(Direct2D1Error.ZeroVector, innerException)
        {
        }

        public ZeroVectorException(string? message, Exception? innerException)
            : base(Direct2D1Error.ZeroVector, message, innerException)
        {
        }
    }
}
