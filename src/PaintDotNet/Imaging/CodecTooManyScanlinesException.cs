using System;

namespace PaintDotNet.Imaging;

/// <summary>
/// The exception that is thrown when the number of scan lines
/// consumed in <see cref="IWicEncoder.WritePixels(ReadOnlySpan{byte}, uint)"/> for
/// this frame was too many.
/// </summary>
public sealed class CodecTooManyScanlinesException
    : ImagingException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CodecTooManyScanlinesException"/> class.
    /// </summary>
    public CodecTooManyScanlinesException()
        : base(ImagingError.CodecTooManyScanlines)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CodecTooManyScanlinesException"/> class.
    /// </summary>
    public CodecTooManyScanlinesException(string message)
        : base(ImagingError.CodecTooManyScanlines, message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CodecTooManyScanlinesException"/> class.
    /// </summary>
    public CodecTooManyScanlinesException(Exception innerException)
        : base(ImagingError.CodecTooManyScanlines, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CodecTooManyScanlinesException"/> class.
    /// </summary>
    public CodecTooManyScanlinesException(string? message, Exception? innerException)
        : base(ImagingError.CodecTooManyScanlines, message, innerException)
    {
    }
}
