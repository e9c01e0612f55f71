/*
 * Wraps an IBlendBitmapSource so that each member first checks that this proxy has not been
 * disposed and then forwards the call unchanged to the wrapped object held in InnerRef. The
 * constructor also checks the wrapped object once, at creation. Source, Destination and the
 * palette come straight from the wrapped object, not wrapped in proxies of their own.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IBlendBitmapSourceProxy
    : ObjectRefProxy<IBlendBitmapSource>, IBlendBitmapSource
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBlendBitmapSourceProxy(IBlendBitmapSource objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The base constructor runs first. This then checks the wrapped object itself at creation.
        // The per-member checks below call the proxy's own VerifyNotDisposed instead.
        objectRef.VerifyNotDisposed();
    }

    public ColorBlendMode BlendMode
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // The proxy's disposal check comes before InnerRef is touched, and every member below
            // keeps that same order.
            VerifyNotDisposed();
            return InnerRef.BlendMode;
        }
    }

    public IBitmapSource Destination
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Destination;
        }
    }

    public IBitmapSource Source
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Source;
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
    /// Calls made through the IBitmapSource interface are routed to the public CopyPixels, so they
    /// get the same disposal check and forwarding.
    /// </summary>
    unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        => CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
}
