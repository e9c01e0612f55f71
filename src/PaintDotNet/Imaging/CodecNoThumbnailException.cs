using System;

namespace PaintDotNet.Imaging;

/// <summary>
/// The exception that is thrown when an encoder was not able to read a requested thumbnail.
/// </summary>
public sealed class CodecNoThumbnailException
    : ImagingException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CodecNoThumbnailException"/> class.
    /// </summary>
    public CodecNoThumbnailException()
        : base(ImagingError.CodecNoThumbnail)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CodecNoThumbnailException"/> class.
    /// </summary>
    public CodecNoThumbnailException(string message)
        : base(ImagingError.CodecNoThumbnail, message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CodecNoThumbnailException"/> class.
    /// </summary>
    public CodecNoThumbnailException(Exception innerException)
        : base(ImagingError.CodecNoThumbnail, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CodecNoThumbnailException"/> class.
    /// </summary>
    public CodecNoThumbnailException(string? message, Exception? innerException)
        : base(ImagingError.CodecNoThumbnail, message, innerException)
    {
    }
}
