using System;

namespace PaintDotNet.Imaging;

/// <summary>
/// A color profile (or the EXIF color space standing for one) cannot be read or used, for example
/// because it is malformed, of an unrecognized kind, or cannot be linearized.
/// </summary>
public sealed partial class InvalidProfileException
    : Exception
{
    public InvalidProfileException()
    {
    }

    public InvalidProfileException(string message)
        : base(message)
    {
    }

    public InvalidProfileException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
