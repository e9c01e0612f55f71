/*
 * Wraps a read-only typed IIccBitmapSource<TPixel>. Color context, profile, format, resolution,
 * size, palette and pixel copies are forwarded to InnerRef after the proxy's VerifyNotDisposed
 * check. Unlike the bitmap proxies, it has no Lock, SetPalette or Resolution setter. The
 * constructor checks the wrapped object once, and CopyPixels is the only member implemented twice.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IIccBitmapSourceProxy<TPixel>
    : ObjectRefProxy<IIccBitmapSource<TPixel>>, IIccBitmapSource<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IIccBitmapSourceProxy(IIccBitmapSource<TPixel> objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This checks objectRef because the proxy is not complete yet; it runs after the base
        // constructor.
        objectRef.VerifyNotDisposed();
    }

    public IColorContext ColorContext
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.ColorContext;
        }
    }

    public IColorProfile ColorProfile
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.ColorProfile;
        }
    }

    public PixelFormat PixelFormat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.PixelFormat;
        }
    }

    public Vector2Double Resolution
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.Resolution;
        }
    }

    public SizeInt32 Size
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.Size;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
    {
        this.VerifyNotDisposed();
        // The pointer, stride and size are passed on unchanged. The proxy validates none of them,
        // so bounds are left to the inner object.
        InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPalette GetPalette()
    {
        this.VerifyNotDisposed();
        return InnerRef.GetPalette();
    }

    /// <summary>
    /// Routes IBitmapSource calls to the public CopyPixels, so both share one check.
    /// </summary>
    unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect) => CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
}
