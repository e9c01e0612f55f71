using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Represents the exception that is thrown when <see cref="Direct2D1Error.DisplayStateInvalid" />
/// was received unexpectedly.
/// </summary>
public sealed class DisplayStateInvalidException
    : Direct2D1Exception
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DisplayStateInvalidException" /> class.
    /// </summary>
    public DisplayStateInvalidException()
        : base(Direct2D1Error.DisplayStateInvalid)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DisplayStateInvalidException" /> class.
    /// </summary>
    /// <param name="message">The message that describes the exception.</param>
    public DisplayStateInvalidException(string? message)
        : base(Direct2D1Error.DisplayStateInvalid, message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DisplayStateInvalidException" /> class.
    /// </summary>
    /// <param name="innerException">The inner exception.</param>
    public DisplayStateInvalidException(Exception? innerException)
        : base(Direct2D1Error.DisplayStateInvalid, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DisplayStateInvalidException" /> class.
    /// </summary>
    /// <param name="message">The message that describes the exception.</param>
    /// <param name="innerException">The inner exception.</param>
    public DisplayStateInvalidException(string? message, Exception? innerException)
        : base(Direct2D1Error.DisplayStateInvalid, message, innerException)
    {
    }
}
