using System;

namespace PaintDotNet.Imaging;

/// <summary>
/// The exception that is thrown when an imaging component (a codec, a metadata handler) that is
/// asked for is not installed (WINCODEC_ERR_COMPONENTNOTFOUND).
/// </summary>
public sealed class ImagingComponentNotFoundException
    : ImagingException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ImagingComponentNotFoundException"/> class.
    /// </summary>
    public ImagingComponentNotFoundException()
        : base(ImagingError.ComponentNotFound)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ImagingComponentNotFoundException"/> class.
    /// </summary>
    public ImagingComponentNotFoundException(string message)
        : base(ImagingError.ComponentNotFound, message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ImagingComponentNotFoundException"/> class.
    /// </summary>
    public ImagingComponentNotFoundException(Exception innerException)
        : base(ImagingError.ComponentNotFound, innerException)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ImagingComponentNotFoundException"/> class.
    /// </summary>
    public ImagingComponentNotFoundException(string? message, Exception? innerException)
        : base(ImagingError.ComponentNotFound, message, innerException)
    {
    }
}
