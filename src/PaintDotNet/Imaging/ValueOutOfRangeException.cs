using System;

namespace PaintDotNet.Imaging;

/// <summary>
/// An argument is outside the allowable range of values as defined by the invoked method.
/// </summary>
public sealed class ValueOutOfRangeException
    : ImagingException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ValueOutOfRangeException"/> class.
    /// </summary>
    public ValueOutOfRangeException()
        : base(ImagingError.ValueOutOfRange)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ValueOutOfRangeException"/> class.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    public ValueOutOfRangeException(string message)
        : base(ImagingError.ValueOutOfRange, message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ValueOutOfRangeException"/> class.
    /// </summary>
    /// <param name="innerException">
    /// The exception that is the cause of the current exception, or a null reference if no
    /// inner exception is specified.
    /// </param>
    public ValueOutOfRangeException(Exception innerException)
        : base(ImagingError.ValueOutOfRange, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ValueOutOfRangeException"/> class.
    /// </summary>
    /// <param name="message">The error message that explains the reason for the exception.</param>
    /// <param name="innerException">
    /// The exception that is the cause of the current exception, or a null
    /// reference if no inner exception is specified.
    /// </param>
    public ValueOutOfRangeException(string message, Exception innerException)
        : base(ImagingError.ValueOutOfRange, message, innerException)
    {
    }
}
