using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging;

/// <summary>
/// The pixel format of the typed shared bitmap, and the constructors that its other constructors
/// chain to.
/// </summary>
internal partial class SharedBitmap<TPixel>
{
    /// <summary>
    /// A bitmap over memory that <paramref name="keepAlive"/> owns: an object that counts
    /// references gets one more, held until the bitmap is disposed; any other object is only kept
    /// reachable.
    /// </summary>
    public unsafe SharedBitmap(
        object? keepAlive,
        TPixel* pBuffer,
        int width,
        int height,
        int bufferStride,
        double dpiX,
        double dpiY)
        : this(CreateKeepAliveHandle(keepAlive), pBuffer, width, height, bufferStride, dpiX, dpiY)
    {
    }

    public unsafe SharedBitmap(
        RefHandle<object?> keepAlive,
        TPixel* pBuffer,
        int width,
        int height,
        int bufferStride,
        double dpiX,
        double dpiY)
        : base(keepAlive!, pBuffer, width, height, bufferStride, sizeof(TPixel) * 8, dpiX, dpiY)
    {
    }

    /// <summary>
    /// The format of <typeparamref name="TPixel"/>.
    /// </summary>
    public override PixelFormat PixelFormat => default(TPixel).PixelFormat;

    private static RefHandle<object?> CreateKeepAliveHandle(object? keepAlive)
    {
        return keepAlive switch
        {
            null => RefHandle<object?>.Null,
            IObjectRef objectRef => new RefHandle<object?>(objectRef.CreateRef<IObjectRef>(), true),
            _ => new RefHandle<object?>(keepAlive, false),
        };
    }
}
