/*
 * Wraps the non-generic ITileCachedMaskedBitmapSource so that its source, tile-edge value and the
 * format and size reads each check the proxy's disposal state and then forward to the wrapped
 * cache. There are no tile or pixel methods here, so the proxy is limited to describing the cache.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class ITileCachedMaskedBitmapSourceProxy
    : ObjectRefProxy<ITileCachedMaskedBitmapSource>,
    ITileCachedMaskedBitmapSource
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ITileCachedMaskedBitmapSourceProxy(ITileCachedMaskedBitmapSource objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Refuses to wrap a cache that has already been disposed.
        objectRef.VerifyNotDisposed();
    }

    public IMaskedBitmapSource Source
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The non-generic source is returned as the inner object gives it, with no proxy added
            // around it.
            return InnerRef.Source;
        }
    }

    public int TileEdgeLog2
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // Forwarded unchanged.
            return InnerRef.TileEdgeLog2;
        }
    }

    public PixelFormat ContentPixelFormat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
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
