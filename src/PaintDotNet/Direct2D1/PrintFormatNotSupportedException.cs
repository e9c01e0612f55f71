using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Represents the PrintFormatNotSupported error as a sealed Direct2D1Exception. Each constructor
/// fixes that error code and adds, when given, a message and an inner exception for the base class.
/// </summary>
public sealed class PrintFormatNotSupportedException : Direct2D1Exception
{
    public PrintFormatNotSupportedException()
        : base(Direct2D1Error.PrintFormatNotSupported)
    {
    }

    public PrintFormatNotSupportedException(string? message)
        : base(Direct2D1Error.PrintFormatNotSupported, message)
    {
    }

    public PrintFormatNotSupportedException(Exception? innerException)
        : base(Direct2D1Error.PrintFormatNotSupported, innerException)
    {
    }

    public PrintFormatNotSupportedException(string? message, Exception? innerException)
        : base(Direct2D1Error.PrintFormatNotSupported, message, innerException)
    {
    }
}
