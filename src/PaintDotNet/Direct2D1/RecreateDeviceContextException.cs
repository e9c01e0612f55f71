using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// A sealed exception tied to the RecreateDeviceContext error code. Each of its four constructors
/// passes that code to Direct2D1Exception, adding a message, an inner exception, both, or neither.
/// </summary>
public sealed class RecreateDeviceContextException : Direct2D1Exception
{
    public RecreateDeviceContextException()
        : base(Direct2D1Error.RecreateDeviceContext)
    {
    }

    public RecreateDeviceContextException(string? message)
        : base(Direct2D1Error.RecreateDeviceContext, message)
    {
    }

    public RecreateDeviceContextException(Exception? innerException)
        : base(Direct2D1Error.RecreateDeviceContext, innerException)
    {
    }

    public RecreateDeviceContextException(string? message, Exception? innerException)
        : base(Direct2D1Error.RecreateDeviceContext, message, innerException)
    {
    }
}
