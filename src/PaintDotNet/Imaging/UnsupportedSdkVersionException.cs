using System;

namespace PaintDotNet.Imaging;

/// <summary>
/// The SDK version is unsupported.
/// </summary>
public sealed class UnsupportedSdkVersionException
    : ImagingException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="UnsupportedSdkVersionException"/> class.
    /// </summary>
    public UnsupportedSdkVersionException()
        : base(ImagingError.UnsupportedSdkVersion)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnsupportedSdkVersionException"/> class.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    public UnsupportedSdkVersionException(string message)
        : base(ImagingError.UnsupportedSdkVersion, message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnsupportedSdkVersionException"/> class.
    /// </summary>
    /// <param name="innerException">
    /// The exception that is the cause of the current exception, or a null reference if no
    /// inner exception is specified.
    /// </param>
    public UnsupportedSdkVersionException(Exception innerException)
        : base(ImagingError.UnsupportedSdkVersion, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UnsupportedSdkVersionException"/> class.
    /// </summary>
    /// <param name="message">The error message that explains the reason for the exception.</param>
    /// <param name="innerException">
    /// The exception that is the cause of the current exception, or a null
    /// reference if no inner exception is specified.
    /// </param>
    public UnsupportedSdkVersionException(string message, Exception innerException)
        : base(ImagingError.UnsupportedSdkVersion, message, innerException)
    {
    }
}
