using System;

namespace PaintDotNet.Imaging;

/// <summary>
/// A given resource size is not as expected.
/// </summary>
public sealed class UnexpectedSizeException
    : ImagingException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="UnexpectedSizeException"/> class.
    /// </summary>
    public UnexpectedSizeException()
        : base(ImagingError.UnexpectedSize)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnexpectedSizeException"/> class.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    public UnexpectedSizeException(string message)
        : base(ImagingError.UnexpectedSize, message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnexpectedSizeException"/> class.
    /// </summary>
    /// <param name="innerException">
    /// The exception that is the cause of the current exception, or a null reference if no
    /// inner exception is specified.
    /// </param>
    public UnexpectedSizeException(Exception innerException)
        : base(ImagingError.UnexpectedSize, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnexpectedSizeException"/> class.
    /// </summary>
    /// <param name="message">The error message that explains the reason for the exception.</param>
    /// <param name="innerException">
    /// The exception that is the cause of the current exception, or a null
    /// reference if no inner exception is specified.
    /// </param>
    public UnexpectedSizeException(string message, Exception innerException)
        : base(ImagingError.UnexpectedSize, message, innerException)
    {
    }
}
