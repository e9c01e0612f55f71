namespace PaintDotNet.Direct2D1;

/// <summary>
/// An exception that indicates the <see cref="IDeviceContext"/> is invalid because pushed layers
/// have not been popped when <see cref="IDeviceContext.EndDraw"/> was called.
/// </summary>
public sealed class DeviceContextHasLayerOrClipRectException
    : Direct2D1Exception
{
    /// <summary>
    /// Every constructor passes this error, so the HResult always identifies an unpopped layer or
    /// clip at EndDraw.
    /// </summary>
    private const Direct2D1Error DefaultDirect2D1Error = Direct2D1Error.DeviceContextHasLayerOrClipRect;

    /// <inheritdoc cref="Direct2D1Exception()"/>
    public DeviceContextHasLayerOrClipRectException()
        : base(DefaultDirect2D1Error)
    {
    }

    /// <inheritdoc cref="Direct2D1Exception(string?)"/>
    public DeviceContextHasLayerOrClipRectException(string? message)
        : base(DefaultDirect2D1Error, message)
    {
    }

    /// <inheritdoc cref="Direct2D1Exception(Exception?)"/>
    public DeviceContextHasLayerOrClipRectException(Exception? innerException)
        : base(DefaultDirect2D1Error, innerException)
    {
    }

    /// <inheritdoc cref="Direct2D1Exception(string?, Exception?) "/>
    public DeviceContextHasLayerOrClipRectException(string? message, Exception? innerException)
        : base(DefaultDirect2D1Error, message, innerException)
    {
    }
}
