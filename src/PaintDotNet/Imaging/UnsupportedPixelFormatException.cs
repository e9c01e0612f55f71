using System;

namespace PaintDotNet.Imaging;

/// <summary>
/// The pixel format is unsupported.
/// </summary>
/// <remarks>
/// This error occurs when an operation does not support the given pixel format.
/// </remarks>
public sealed class UnsupportedPixelFormatException
    : ImagingException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="UnsupportedPixelFormatException"/> class.
    /// </summary>
    public UnsupportedPixelFormatException()
        : base(ImagingError.UnsupportedPixelFormat)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnsupportedPixelFormatException"/> class.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    public UnsupportedPixelFormatException(string message)
        : base(ImagingError.UnsupportedPixelFormat, message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnsupportedPixelFormatException"/> class.
    /// </summary>
    /// <param name="innerException">
    /// The exception that is the cause of the current exception, or a null reference if no
    /// inner exception is specified.
    /// </param>
    public UnsupportedPixelFormatException(Exception innerException)
        : base(ImagingError.UnsupportedPixelFormat, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnsupportedPixelFormatException"/> class.
    /// </summary>
    /// <param name="message">The error message that explains the reason for the exception.</param>
    /// <param name="innerException">
    /// The exception that is the cause of the current exception, or a null
    /// reference if no inner exception is specified.
    /// </param>
    public UnsupportedPixelFormatException(string message, Exception innerException)
        : base(ImagingError.UnsupportedPixelFormat, message, innerException)
    {
    }

    /// <summary>
    /// The message is just the format's name, the same text the throw helpers in
    /// PixelFormatExtensions2 build by hand. Internal because PixelFormat is passed by readonly
    /// reference from within the assembly.
    /// </summary>
    internal UnsupportedPixelFormatException(in PixelFormat pixelFormat)
        : this(pixelFormat.GetName())
    {
    }

    /// <summary>
    /// Like the name-only overload, but it keeps the underlying failure as the inner exception. Use
    /// it when a lower-level call rejected the format.
    /// </summary>
    internal UnsupportedPixelFormatException(in PixelFormat pixelFormat,
                                             Exception innerException)
        : this(pixelFormat.GetName(), innerException)
    {
    }
}
