using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Represents the exception that is thrown when <see cref="Direct2D1Error.DisplayFormatNotSupported" />
/// was received unexpectedly.
/// </summary>
public sealed class DisplayFormatNotSupportedException
    : Direct2D1Exception
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DisplayFormatNotSupportedException" /> class.
    /// </summary>
    public DisplayFormatNotSupportedException()
        : base(Direct2D1Error.DisplayFormatNotSupported)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DisplayFormatNotSupportedException" /> class.
    /// </summary>
    /// <param name="message">The message that describes the exception.</param>
    public DisplayFormatNotSupportedException(string? message)
        : base(Direct2D1Error.DisplayFormatNotSupported, message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DisplayFormatNotSupportedException" /> class.
    /// </summary>
    /// <param name="innerException">The inner exception.</param>
    public DisplayFormatNotSupportedException(Exception? innerException)
        : base(Direct2D1Error.DisplayFormatNotSupported, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DisplayFormatNotSupportedException" /> class.
    /// </summary>
    /// <param name="message">The message that describes the exception.</param>
    /// <param name="innerException">The inner exception.</param>
    public DisplayFormatNotSupportedException(string? message, Exception? innerException)
        : base(Direct2D1Error.DisplayFormatNotSupported, message, innerException)
    {
    }
}
