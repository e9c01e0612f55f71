/*
 * Wraps a typed IMaskedBitmapSource so that pixel copies and the format and size queries each
 * check the proxy's disposal state and then forward to the wrapped source. This is the read-only,
 * typed counterpart of the masked bitmap proxy, with no members for replacing content or mask.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IMaskedBitmapSourceProxy<TContent, TMask>
    : ObjectRefProxy<IMaskedBitmapSource<TContent, TMask>>,
    IMaskedBitmapSource<TContent, TMask>
    where TContent : unmanaged, INaturalPixelInfo
    where TMask : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IMaskedBitmapSourceProxy(IMaskedBitmapSource<TContent, TMask> objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Ensures the source is not already disposed when the proxy is created around it.
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CopyPixels(
        RegionPtr<TContent> dstContent,
        RegionPtr<TMask>? dstMask,
        Point2Int32 sourceOffset)
    {
        // The check runs before the copy, so a disposed proxy writes nothing into the destination
        // regions.
        VerifyNotDisposed();
        // All three arguments go through unchanged, including a null dstMask.
        InnerRef.CopyPixels(dstContent, dstMask, sourceOffset);
    }

    public PixelFormat ContentPixelFormat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // Each property read repeats the disposal check, so stale values are never returned
            // from a disposed proxy.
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
