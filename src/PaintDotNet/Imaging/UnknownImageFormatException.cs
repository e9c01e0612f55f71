using System;

namespace PaintDotNet.Imaging;

/// <summary>
/// The image format wasn't able to be determined.
/// </summary>
/// <remarks>
/// This error occurs when an image file is probed for its format, but no registered
/// format can determine the file format from the file content.
/// </remarks>
public sealed class UnknownImageFormatException
    : ImagingException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="UnknownImageFormatException"/> class.
    /// </summary>
    public UnknownImageFormatException()
        : base(ImagingError.UnknownImageFormat)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnknownImageFormatException"/> class.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    public UnknownImageFormatException(string message)
        : base(ImagingError.UnknownImageFormat, message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnknownImageFormatException"/> class.
    /// </summary>
    /// <param name="innerException">
    /// The exception that is the cause of the current exception, or a null reference if no
    /// inner exception is specified.
    /// </param>
    public UnknownImageFormatException(Exception innerException)
        : base(ImagingError.UnknownImageFormat, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnknownImageFormatException"/> class.
    /// </summary>
    /// <param name="message">The error message that explains the reason for the exception.</param>
    /// <param name="innerException">
    /// The exception that is the cause of the current exception, or a null
    /// reference if no inner exception is specified.
    /// </param>
    public UnknownImageFormatException(string message, Exception innerException)
        : base(ImagingError.UnknownImageFormat, message, innerException)
    {
    }
}
