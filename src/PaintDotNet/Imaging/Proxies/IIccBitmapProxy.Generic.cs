/*
 * Wraps a typed IIccBitmap<TPixel>. Reads of color context, profile, size, format and pixels,
 * palette changes, resolution writes and lock requests are all forwarded to InnerRef after the
 * proxy's VerifyNotDisposed check. The constructor checks the wrapped object once, and every later
 * member checks the proxy. Members that the non-generic interfaces also declare get explicit
 * versions that cast InnerRef, so each interface's call reaches the matching inner member.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IIccBitmapProxy<TPixel>
    : ObjectRefProxy<IIccBitmap<TPixel>>, IIccBitmap<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IIccBitmapProxy(IIccBitmap<TPixel> objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This checks objectRef, not this, because the proxy is still being built when it runs.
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

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapLock<TPixel> Lock(RectInt32 rect, BitmapLockOptions lockOptions)
    {
        this.VerifyNotDisposed();
        // The lock is returned as the inner object gives it; the proxy does not wrap it.
        return InnerRef.Lock(rect, lockOptions);
    }

    public Vector2Double Resolution
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.Resolution;
        }

        // This is the only setter. Writes go straight to InnerRef, and the proxy keeps no copy, so
        // the getters read the inner value each time.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            this.VerifyNotDisposed();
            InnerRef.Resolution = value;
        }
    }

    /// <summary>
    /// The cast returns the inner object's untyped IBitmapLock rather than the typed
    /// IBitmapLock&lt;TPixel&gt; from the public Lock.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    IBitmapLock IBitmap.Lock(RectInt32 rect, BitmapLockOptions lockOptions)
    {
        this.VerifyNotDisposed();
        return ((IBitmap) InnerRef).Lock(rect, lockOptions);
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
    /// This is a read-only view for IBitmapSource callers, answered by the inner object's
    /// implementation of that member.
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
    /// Routes IBitmapSource calls to the public CopyPixels.
    /// </summary>
    unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect) => CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
}
