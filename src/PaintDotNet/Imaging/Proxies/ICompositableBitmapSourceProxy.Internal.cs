/*
 * Wraps an ICompositableBitmapSource. Compositing, pixel copies and metadata reads are forwarded
 * to InnerRef after a check that this proxy has not been disposed. The constructor checks the
 * wrapped object once, at creation.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class ICompositableBitmapSourceProxy
    : ObjectRefProxy<ICompositableBitmapSource>, ICompositableBitmapSource
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ICompositableBitmapSourceProxy(ICompositableBitmapSource objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped object at creation. The per-member checks below call the proxy's own
        // VerifyNotDisposed instead.
        objectRef.VerifyNotDisposed();
    }

    /// <summary>
    /// The blend function's type argument is passed on explicitly, so the wrapped object is called
    /// with the caller's exact TBlendFunc rather than an interface-typed value. Output, dst,
    /// sourceOffset and blendFunc are handed over unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CopyPixelsComposited<TBlendFunc>(RegionPtr<ColorRgba128Float> output, RegionPtr<ColorRgba128Float> dst, Point2Int32 sourceOffset, TBlendFunc blendFunc)
        where TBlendFunc : IVector4FloatBinaryFunc
    {
        VerifyNotDisposed();
        InnerRef.CopyPixelsComposited<TBlendFunc>(output, dst, sourceOffset, blendFunc);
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
    /// IBitmapSource callers are sent to the public CopyPixels, so both paths share the disposal
    /// check.
    /// </summary>
    unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        => CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
}
