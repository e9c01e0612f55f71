/*
 * Wraps an untyped IIccBitmap, where pixels are reached through CopyPixels or a non-generic
 * IBitmapLock rather than a pixel type parameter. Every member runs the proxy's VerifyNotDisposed
 * check and then forwards to InnerRef, and the constructor checks the wrapped object once. Because
 * there is no generic interface, Lock needs one implementation only; Resolution and CopyPixels are
 * implemented a second time for IBitmapSource.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IIccBitmapProxy
    : ObjectRefProxy<IIccBitmap>, IIccBitmap
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IIccBitmapProxy(IIccBitmap objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The check targets objectRef because the proxy is not yet complete. A failing check stops
        // construction.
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

    public Vector2Double Resolution
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.Resolution;
        }

        // Writes pass straight to InnerRef after the check, and no value is cached here.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            this.VerifyNotDisposed();
            InnerRef.Resolution = value;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapLock Lock(RectInt32 rect, BitmapLockOptions lockOptions)
    {
        this.VerifyNotDisposed();
        // The returned lock belongs to the inner object and is not wrapped.
        return InnerRef.Lock(rect, lockOptions);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetPalette(IPalette palette)
    {
        this.VerifyNotDisposed();
        InnerRef.SetPalette(palette);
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

    /// <summary>
    /// This is a read-only IBitmapSource view that the inner object's own implementation answers.
    /// </summary>
    Vector2Double IBitmapSource.Resolution
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return ((IBitmapSource) InnerRef).Resolution;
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
        InnerRef.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPalette GetPalette()
    {
        this.VerifyNotDisposed();
        return InnerRef.GetPalette();
    }

    /// <summary>
    /// Sends the IBitmapSource call to the public CopyPixels.
    /// </summary>
    unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect) => CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
}
