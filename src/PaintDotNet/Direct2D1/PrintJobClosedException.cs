using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// A sealed exception tied to the PrintJobClosed error code. The four constructors forward that
/// code to the base together with an optional message and inner exception.
/// </summary>
public sealed class PrintJobClosedException : Direct2D1Exception
{
    public PrintJobClosedException()
        : base(Direct2D1Error.PrintJobClosed)
    {
    }

    public PrintJobClosedException(string? message)
        : base(Direct2D1Error.PrintJobClosed, message)
    {
    }

    public PrintJobClosedException(Exception? innerException)
        : base(Direct2D1Error.PrintJobClosed, innerException)
    {
    }

    public PrintJobClosedException(string? message, Exception? innerException)
        : base(Direct2D1Error.PrintJobClosed, message, innerException)
    {
    }
}
