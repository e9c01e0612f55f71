/*
 * Wraps a pixel buffer that another object owns as a bitmap. It uses the typed
 * SharedBitmap<TPixel> for any format found in the factory map and this untyped class for every
 * other format. The map is filled once by the static initializer: PixelFormats.InvokeAll runs
 * GetFactoryCreateFunctor for each pixel type it visits, and each pair binds that type's format to
 * the generic Create<TPixel>. Create<T> only retypes the keep-alive handle before calling the
 * object overload, which does the format lookup.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

/// <summary>
/// Wraps memory owned elsewhere; keepAliveRef holds the owner alive as long as the bitmap lives.
/// </summary>
internal sealed partial class SharedBitmap
    : SharedBitmapBase
{
    /// <summary>
    /// Maps each known pixel format to a typed SharedBitmap&lt;TPixel&gt; factory; built once per
    /// process.
    /// </summary>
    private static readonly IReadOnlyDictionary<PixelFormat, Func<RefHandle<object>, IntPtr, SizeInt32, int, double, double, SharedBitmapBase>> pixelFormatToFactoryMap =
        new Dictionary<PixelFormat, Func<RefHandle<object>, IntPtr, SizeInt32, int, double, double, SharedBitmapBase>>(
            PixelFormats.InvokeAll<KeyValuePair<PixelFormat, Func<RefHandle<object>, IntPtr, SizeInt32, int, double, double, SharedBitmapBase>>>(
                new GetFactoryCreateFunctor()));

    /// <summary>
    /// Set only by the untyped constructor; PixelFormat returns it, and LockImpl reads its bits per
    /// pixel to find a rectangle's first byte.
    /// </summary>
    private readonly PixelFormat pixelFormat;

    public static unsafe SharedBitmapBase Create<T>(
        RefHandle<T> keepAliveRef,
        void* pBuffer,
        SizeInt32 size,
        int bufferStride,
        in PixelFormat pixelFormat,
        double dpiX = BitmapUtil.CanonicalDpi,
        double dpiY = BitmapUtil.CanonicalDpi)
        where T : class
    {
        // Rewraps the handle as object with the same ownership flag, so disposing the bitmap
        // releases the owner exactly as the original handle would.
        RefHandle<object> objKeepAliveRef = RefHandle.Create<object>(keepAliveRef.Ref, keepAliveRef.OwnsRef);
        return Create(objKeepAliveRef, pBuffer, size, bufferStride, in pixelFormat, dpiX, dpiY);
    }

    public static unsafe SharedBitmapBase Create(
        RefHandle<object> keepAliveRef,
        void* pBuffer,
        SizeInt32 size,
        int bufferStride,
        in PixelFormat pixelFormat,
        double dpiX = BitmapUtil.CanonicalDpi,
        double dpiY = BitmapUtil.CanonicalDpi)
    {
        // Known formats get the strongly typed bitmap; any other format falls back to this untyped
        // class.
        if (pixelFormatToFactoryMap.TryGetValue(pixelFormat, out var factory))
        {
            // The pointer travels as IntPtr because a Func cannot take a pointer type argument;
            // Create<TPixel> casts it back to TPixel*.
            return factory(keepAliveRef, (IntPtr)pBuffer, size, bufferStride, dpiX, dpiY);
        }
        else
        {
            // Formats without a typed pixel struct still work, with their bit count taken from the
            // format rather than from sizeof.
            return new SharedBitmap(keepAliveRef, pBuffer, size, bufferStride, in pixelFormat, dpiX, dpiY);
        }
    }

    /// <summary>
    /// Its parameters match the map's delegate type, so GetFactoryCreateFunctor can bind it as a
    /// method group for each TPixel.
    /// </summary>
    private static unsafe SharedBitmap<TPixel> Create<TPixel>(
        RefHandle<object> keepAliveRef,
        IntPtr pBuffer,
        SizeInt32 size,
        int bufferStride,
        double dpiX,
        double dpiY)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return new SharedBitmap<TPixel>(keepAliveRef, (TPixel*)pBuffer, size, bufferStride, dpiX, dpiY);
    }

    private unsafe SharedBitmap(
        RefHandle<object> keepAliveRef,
        void* pBuffer,
        SizeInt32 size,
        int bufferStride,
        in PixelFormat pixelFormat,
        double dpiX = BitmapUtil.CanonicalDpi,
        double dpiY = BitmapUtil.CanonicalDpi)
        : this(keepAliveRef, pBuffer, size.width, size.height, bufferStride, in pixelFormat, dpiX, dpiY)
    {
    }

    /// <summary>
    /// The base receives bits per pixel rather than bytes, so a lock on a format narrower than a
    /// byte can still find its start by shifting.
    /// </summary>
    private unsafe SharedBitmap(
        RefHandle<object> keepAliveRef,
        void* pBuffer,
        int width,
        int height,
        int bufferStride,
        in PixelFormat pixelFormat,
        double dpiX = BitmapUtil.CanonicalDpi,
        double dpiY = BitmapUtil.CanonicalDpi)
        : base(keepAliveRef, pBuffer, width, height, bufferStride, pixelFormat.GetBitsPerPixel(), dpiX, dpiY)
    {
        this.pixelFormat = pixelFormat;
    }

    public override PixelFormat PixelFormat => this.pixelFormat;

    private sealed class GetFactoryCreateFunctor
        : IPixelFormatFunc<KeyValuePair<PixelFormat, Func<RefHandle<object>, IntPtr, SizeInt32, int, double, double, SharedBitmapBase>>>
    {
        public KeyValuePair<PixelFormat, Func<RefHandle<object>, IntPtr, SizeInt32, int, double, double, SharedBitmapBase>>
            Invoke<TPixel>()
            where TPixel : unmanaged, INaturalPixelInfo
        {
            // The key comes from a default TPixel, which is also how SharedBitmap<TPixel> reports
            // its PixelFormat, so a lookup by that format picks the matching type.
            PixelFormat pixelFormat = default(TPixel).PixelFormat;
            return new KeyValuePair<PixelFormat, Func<RefHandle<object>, IntPtr, SizeInt32, int, double, double, SharedBitmapBase>>(
                pixelFormat,
                SharedBitmap.Create<TPixel>);
        }
    }
}
