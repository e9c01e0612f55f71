using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// A sealed Direct2D1 exception tied to the MaxTextureSizeExceeded error code. Each of its four
/// constructors passes that fixed code to the base class, together with a message, an inner
/// exception, both, or neither.
/// </summary>
public sealed class MaxTextureSizeExceededException : Direct2D1Exception
{
    public MaxTextureSizeExceededException()
        : base(Direct2D1Error.MaxTextureSizeExceeded)
    {
    }

    public MaxTextureSizeExceededException(string? message)
        : base(Direct2D1Error.MaxTextureSizeExceeded, message)
    {
    }

    public MaxTextureSizeExceededException(Exception? innerException)
        : base(Direct2D1Error.MaxTextureSizeExceeded, innerException)
    {
    }

    public MaxTextureSizeExceededException(string? message, Exception? innerException)
        : base(Direct2D1Error.MaxTextureSizeExceeded, message, innerException)
    {
    }
}
