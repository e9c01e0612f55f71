/*
 * Wraps the non-generic IMaskedBitmapSource, which exposes only formats, mask presence and size.
 * Each read checks the proxy's disposal state and then forwards to the wrapped object. Because
 * this interface has no copy method, the proxy offers no pixel access.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IMaskedBitmapSourceProxy
    : ObjectRefProxy<IMaskedBitmapSource>,
    IMaskedBitmapSource
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IMaskedBitmapSourceProxy(IMaskedBitmapSource objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Rejects wrapping an object that has already been disposed.
        objectRef.VerifyNotDisposed();
    }

    public PixelFormat ContentPixelFormat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // The proxy's own disposal state is checked, not the inner object's.
            VerifyNotDisposed();
            return InnerRef.ContentPixelFormat;
        }
    }

    public bool HasContentMask
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The answer comes from the inner object each time and is never stored in the proxy.
            return InnerRef.HasContentMask;
        }
    }

    public PixelFormat MaskPixelFormat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.MaskPixelFormat;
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
}
