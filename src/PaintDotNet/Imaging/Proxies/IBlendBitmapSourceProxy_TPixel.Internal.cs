/*
 * Wraps an IBlendBitmapSource<TPixel>, checking this proxy's disposal before each member and then
 * forwarding to InnerRef; the constructor also checks the wrapped object once. Source and
 * Destination each appear twice. The public pair returns IBitmapSource<TPixel>, while the explicit
 * IBlendBitmapSource pair serves callers holding the non-generic interface. Returned bitmaps and
 * palettes are the wrapped object's own, not proxies.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IBlendBitmapSourceProxy<TPixel>
    : ObjectRefProxy<IBlendBitmapSource<TPixel>>, IBlendBitmapSource<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBlendBitmapSourceProxy(IBlendBitmapSource<TPixel> objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped object at creation, in addition to the proxy's own check in each
        // member.
        objectRef.VerifyNotDisposed();
    }

    public IBitmapSource<TPixel> Destination
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // The disposal check precedes every read of InnerRef in this class.
            VerifyNotDisposed();
            return InnerRef.Destination;
        }
    }

    public IBitmapSource<TPixel> Source
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Source;
        }
    }

    public ColorBlendMode BlendMode
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.BlendMode;
        }
    }

    /// <summary>
    /// The cast to IBlendBitmapSource reaches the wrapped object's non-generic Destination, rather
    /// than the generic one that the public property calls.
    /// </summary>
    IBitmapSource IBlendBitmapSource.Destination
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IBlendBitmapSource)InnerRef).Destination;
        }
    }

    /// <summary>
    /// As with Destination, the cast selects the wrapped object's non-generic Source.
    /// </summary>
    IBitmapSource IBlendBitmapSource.Source
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IBlendBitmapSource)InnerRef).Source;
        }
    }

    public PixelFormat PixelFormat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.PixelFormat;
        }
    }

    public Vector2Double Resolution
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Resolution;
        }
    }

    public SizeInt32 Size
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Size;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
    {
        VerifyNotDisposed();
        InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPalette GetPalette()
    {
        VerifyNotDisposed();
        return InnerRef.GetPalette();
    }

    /// <summary>
    /// Non-generic IBitmapSource callers are routed to the public CopyPixels, so the disposal check
    /// sits on one path.
    /// </summary>
    unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        => CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
}
