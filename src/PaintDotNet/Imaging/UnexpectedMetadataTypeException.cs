using System;

namespace PaintDotNet.Imaging;

/// <summary>
/// The type of the metadata is not as expected.
/// </summary>
public sealed class UnexpectedMetadataTypeException
    : ImagingException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="UnexpectedMetadataTypeException"/> class.
    /// </summary>
    public UnexpectedMetadataTypeException()
        : base(ImagingError.UnexpectedMetadataType)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnexpectedMetadataTypeException"/> class.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    public UnexpectedMetadataTypeException(string message)
        : base(ImagingError.UnexpectedMetadataType, message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnexpectedMetadataTypeException"/> class.
    /// </summary>
    /// <param name="innerException">
    /// The exception that is the cause of the current exception, or a null reference if no
    /// inner exception is specified.
    /// </param>
    public UnexpectedMetadataTypeException(Exception innerException)
        : base(ImagingError.UnexpectedMetadataType, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnexpectedMetadataTypeException"/> class.
    /// </summary>
    /// <param name="message">The error message that explains the reason for the exception.</param>
    /// <param name="innerException">
    /// The exception that is the cause of the current exception, or a null
    /// reference if no inner exception is specified.
    /// </param>
    public UnexpectedMetadataTypeException(string message, Exception innerException)
        : base(ImagingError.UnexpectedMetadataType, message, innerException)
    {
    }
}
