/*
 * Exception for the Direct2D1Error.TargetNotGdiCompatible code. Each of its four constructors
 * passes that fixed code to the Direct2D1Exception base, adding a message, an inner exception,
 * both or neither, as given.
 */
using System;

namespace PaintDotNet.Direct2D1
{
    public sealed class TargetNotGdiCompatibleException : Direct2D1Exception
    {
        public TargetNotGdiCompatibleException()
            : base(Direct2D1Error.TargetNotGdiCompatible)
        {
        }

        public TargetNotGdiCompatibleException(string? message)
            : base(Direct2D1Error.TargetNotGdiCompatible, message)
        {
        }

        public TargetNotGdiCompatibleException(Exception? innerException)
            : base(Direct2D1Error.TargetNotGdiCompatible, innerException)
        {
        }

        public TargetNotGdiCompatibleException(string? message, Exception? innerException)
            : base(Direct2D1Error.TargetNotGdiCompatible, message, innerException)
        {
        }
    }
}
