using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Represents an exception caused by a call that is invalid. For example, colorContext is set on a
/// bitmap surface and the pixel format does not support color contexts.
/// </summary>
/// <remarks>
/// Caused by: IWICBitmap::Lock, ID2D1RenderTarget::EndDraw, ID2D1DeviceContext::SetTarget to kDXGISurfaceRenderTarget with a bitmap surface, and DrawGlyphRun has a meaningCount not equal to 0.
/// 
/// Example: The IWICBitmap::Lock method fails when the bitmap is locked for writing by other components (or if the bitmap is already locked for read and the method is called with write permissions)
/// </remarks>
public sealed class InvalidCallException
    : Direct2D1Exception
{
    /// <summary>
    /// Every constructor tags the exception with Direct2D1Error.InvalidCall. Messages are passed on
    /// to the base type as given.
    /// </summary>
    public InvalidCallException()
        : base(Direct2D1Error.InvalidCall)
    {
    }

    public InvalidCallException(string message)
        : base(Direct2D1Error.InvalidCall, message)
    {
    }

    public InvalidCallException(Exception innerException)
        : base(Direct2D1Error.InvalidCall, innerException)
    {
    }

    public InvalidCallException(string message, Exception innerException)
        : base(Direct2D1Error.InvalidCall, message, innerException)
    {
    }
}
