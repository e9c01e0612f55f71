using System;

namespace PaintDotNet.Imaging;

/// <summary>
/// The tone map is unsupported.
/// </summary>
/// <remarks>
/// This error occurs when checking for compatibility with certain Direct2D APIs when the tone
/// mapping relationship between the source and destination color spaces is not supported. For
/// example, this error is returned if an HDR display is not available, but the destination color
/// space requires HDR.
/// </remarks>
public sealed class UnsupportedToneMappingException
    : ImagingException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="UnsupportedToneMappingException"/> class.
    /// </summary>
    public UnsupportedToneMappingException()
        : base(ImagingError.UnsupportedToneMapping)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnsupportedToneMappingException"/> class.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    public UnsupportedToneMappingException(string message)
        : base(ImagingError.UnsupportedToneMapping, message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnsupportedToneMappingException"/> class.
    /// </summary>
    /// <param name="innerException">
    /// The exception that is the cause of the current exception, or a null reference if no
    /// inner exception is specified.
    /// </param>
    public UnsupportedToneMappingException(Exception innerException)
        : base(ImagingError.UnsupportedToneMapping, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnsupportedToneMappingException"/> class.
    /// </summary>
    /// <param name="message">The error message that explains the reason for the exception.</param>
    /// <param name="innerException">
    /// The exception that is the cause of the current exception, or a null
    /// reference if no inner exception is specified.
    /// </param>
    public UnsupportedToneMappingException(string message, Exception innerException)
        : base(ImagingError.UnsupportedToneMapping, message, innerException)
    {
    }
}
