/*
 * Wraps an ICompositeBitmapSource<TPixel>, checking this proxy's disposal in every member before
 * forwarding to InnerRef, with one extra check of the wrapped object at construction. WithOverlays
 * passes the overlay span through and returns the wrapped object's result directly, so the new
 * composite source has no proxy around it. ColorProfile is implemented twice: once publicly and
 * once explicitly for IIccBitmapSource.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class ICompositeBitmapSourceProxy<TPixel>
    : ObjectRefProxy<ICompositeBitmapSource<TPixel>>, ICompositeBitmapSource<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompositeBitmapSourceProxy(ICompositeBitmapSource<TPixel> objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped object at creation. The later checks call the proxy's own
        // VerifyNotDisposed.
        objectRef.VerifyNotDisposed();
    }

    /// <summary>
    /// Each overlay tuple carries a layer key, a bitmap and an optional profile. The span is
    /// forwarded as it stands, and only the wrapped object interprets its contents.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompositeBitmapSource<TPixel> WithOverlays(ReadOnlySpan<(object? layerKey, IBitmapSource bitmapSource, IColorProfile? iccProfile)> newSourceLayerOverlays)
    {
        VerifyNotDisposed();
        // The returned composite source comes straight from the wrapped object, without a proxy
        // around it.
        return InnerRef.WithOverlays(newSourceLayerOverlays);
    }

    public IColorProfile ColorProfile
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.ColorProfile;
        }
    }

    public IColorProfile CompositingColorProfile
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.CompositingColorProfile;
        }
    }

    public IColorContext ColorContext
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.ColorContext;
        }
    }

    /// <summary>
    /// The cast reaches the wrapped object's IIccBitmapSource.ColorProfile, which may be
    /// implemented apart from its public ColorProfile.
    /// </summary>
    IColorProfile IIccBitmapSource.ColorProfile
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IIccBitmapSource)InnerRef).ColorProfile;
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
    /// IBitmapSource callers go through the public CopyPixels and share its disposal check.
    /// </summary>
    unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        => CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
}
