using System;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Represents an exception caused by an attempt to use a layer already in use by another call.
/// </summary>
/// <remarks>
/// Caused by: ID2D1DeviceContext::DrawBitmap, ID2D1DeviceContext::DrawText,
/// ID2D1DeviceContext::DrawTextLayout, ID2D1DeviceContext::DrawGlyphRun, ID2D1DeviceContext::DrawLine,
/// ID2D1DeviceContext::DrawRectangle, ID2D1DeviceContext::DrawRoundedRectangle,
/// ID2D1DeviceContext::DrawEllipse, ID2D1DeviceContext::DrawGeometry,
/// ID2D1DeviceContext::FillRectangle, ID2D1DeviceContext::FillRoundedRectangle,
/// ID2D1DeviceContext::FillEllipse, ID2D1DeviceContext::FillGeometry,
/// ID2D1DeviceContext::FillMesh, ID2D1DeviceContext::FillOpacityMask,
/// ID2D1DeviceContext::PushLayer
/// 
/// Example: DrawBitmap called when reading a layer as well as when bound and drawn.
/// </remarks>
public sealed class LayerAlreadyInUseException
    : Direct2D1Exception
{
    /// <summary>
    /// Every constructor tags the exception with Direct2D1Error.LayerAlreadyInUse. Messages and
    /// inner exceptions are passed on to the base type unchanged.
    /// </summary>
    public LayerAlreadyInUseException()
        : base(Direct2D1Error.LayerAlreadyInUse)
    {
    }

    public LayerAlreadyInUseException(string message)
        : base(Direct2D1Error.LayerAlreadyInUse, message)
    {
    }

    public LayerAlreadyInUseException(Exception innerException)
        : base(Direct2D1Error.LayerAlreadyInUse, innerException)
    {
    }

    public LayerAlreadyInUseException(string message, Exception innerException)
        : base(Direct2D1Error.LayerAlreadyInUse, message, innerException)
    {
    }
}
