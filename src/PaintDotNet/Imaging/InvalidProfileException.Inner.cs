using System;

namespace PaintDotNet.Imaging;

public sealed partial class InvalidProfileException
{
    /// <summary>
    /// Wraps the exception that showed the profile to be unusable, taking its message.
    /// </summary>
    public InvalidProfileException(Exception innerException)
        : base(innerException?.Message, innerException)
    {
    }
}
