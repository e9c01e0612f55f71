using System;

namespace PaintDotNet.Imaging;

/// <summary>
/// The exception that is thrown when there was an inappropriate use of
/// <see cref="IWicEncoder.SetColorContexts"/> or
/// <see cref="IWicEncoder.SetPreviewBitmap"/>.
/// </summary>
public sealed class CodecPresentException
    : ImagingException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CodecPresentException"/> class.
    /// </summary>
    public CodecPresentException()
        : base(ImagingError.CodecPresent)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CodecPresentException"/> class.
    /// </summary>
    public CodecPresentException(string message)
        : base(ImagingError.CodecPresent, message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CodecPresentException"/> class.
    /// </summary>
    public CodecPresentException(Exception innerException)
        : base(ImagingError.CodecPresent, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CodecPresentException"/> class.
    /// </summary>
    public CodecPresentException(string? message, Exception? innerException)
        : base(ImagingError.CodecPresent, message, innerException)
    {
    }
}
