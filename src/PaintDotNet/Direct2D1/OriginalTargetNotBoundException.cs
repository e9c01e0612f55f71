/*
 * A sealed exception tied to the OriginalTargetNotBound error code. Its four constructors pass
 * that code to Direct2D1Exception, with an optional message and inner exception in each
 * combination.
 */
using System;

namespace PaintDotNet.Direct2D1;

public sealed class OriginalTargetNotBoundException : Direct2D1Exception
{
    public OriginalTargetNotBoundException()
        : base(Direct2D1Error.OriginalTargetNotBound)
    {
    }

    public OriginalTargetNotBoundException(string? message)
        : base(Direct2D1Error.OriginalTargetNotBound, message)
    {
    }

    public OriginalTargetNotBoundException(Exception? innerException)
        : base(Direct2D1Error.OriginalTargetNotBound, innerException)
    {
    }

    public OriginalTargetNotBoundException(string? message, Exception? innerException)
        : base(Direct2D1Error.OriginalTargetNotBound, message, innerException)
    {
    }
}
