/*
 * Wraps an IBitmapRowCache in a proxy that checks the proxy has not been disposed before passing
 * each call on. The factory builds these proxies from a generic object reference. The proxy
 * forwards Source and GetRow to the inner cache.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IBitmapRowCacheProxyFactory<TPixel>
    : ObjectRefProxyFactory
    where TPixel : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException if objectRef is not a row cache of this pixel type.
        return new IBitmapRowCacheProxy<TPixel>((IBitmapRowCache<TPixel>)objectRef, proxyOptions);
    }
}

internal sealed class IBitmapRowCacheProxy<TPixel>
    : ObjectRefProxy<IBitmapRowCache<TPixel>>,
    IBitmapRowCache<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapRowCacheProxy(IBitmapRowCache<TPixel> objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This checks the wrapped cache, so a proxy cannot be made around a cache that is already
        // disposed.
        objectRef.VerifyNotDisposed();
    }

    public IBitmapSource<TPixel> Source
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // This checks the proxy's own disposed state before touching the inner cache.
            VerifyNotDisposed();
            return InnerRef.Source;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ReadOnlySpan<TPixel> GetRow(int row)
    {
        VerifyNotDisposed();
        return InnerRef.GetRow(row);
    }
}
