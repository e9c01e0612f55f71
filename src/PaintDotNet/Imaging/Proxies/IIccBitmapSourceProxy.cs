/*
 * Wraps an untyped IIccBitmapSource with read-only access to color context, profile, format,
 * resolution, size, palette and pixel copies. Each member runs the proxy's VerifyNotDisposed check
 * and then forwards to InnerRef, and the constructor checks the wrapped object once.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IIccBitmapSourceProxy
    : ObjectRefProxy<IIccBitmapSource>, IIccBitmapSource
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IIccBitmapSourceProxy(IIccBitmapSource objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This checks objectRef since the proxy itself is still being built.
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
        // The buffer arguments and the nullable srcRect go to InnerRef unchecked.
        InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPalette GetPalette()
    {
        this.VerifyNotDisposed();
        return InnerRef.GetPalette();
    }

    /// <summary>
    /// Makes IBitmapSource calls share the public CopyPixels path.
    /// </summary>
    unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect) => CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
}
