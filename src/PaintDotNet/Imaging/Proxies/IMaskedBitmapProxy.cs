/*
 * Wraps an IMaskedBitmap, a content bitmap paired with a mask bitmap, so that each getter, setter
 * and copy first checks the proxy's disposal state and then forwards to the wrapped object. The
 * proxy adds no caching. Every property value and every bitmap handed in or out goes straight
 * through, so any rules about the locked bitmaps belong to the inner object.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IMaskedBitmapProxy<TContent, TMask>
    : ObjectRefProxy<IMaskedBitmap<TContent, TMask>>,
    IMaskedBitmap<TContent, TMask>
    where TContent : unmanaged, INaturalPixelInfo
    where TMask : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IMaskedBitmapProxy(IMaskedBitmap<TContent, TMask> objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The wrapped object is checked here, after the base constructor, so a proxy is never
        // created over a disposed bitmap.
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ILockedBitmap<TContent> GetContentBitmap()
    {
        // The bitmap comes from the inner object unchanged, with no wrapping or copying here.
        VerifyNotDisposed();
        return InnerRef.GetContentBitmap();
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ILockedBitmap<TMask> GetMaskBitmap()
    {
        VerifyNotDisposed();
        return InnerRef.GetMaskBitmap();
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetContentBitmap(ILockedBitmap<TContent> contentBitmap)
    {
        // The new content bitmap is handed over as given, and the proxy keeps no reference to it.
        VerifyNotDisposed();
        InnerRef.SetContentBitmap(contentBitmap);
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetMaskBitmap(ILockedBitmap<TMask> maskBitmap)
    {
        VerifyNotDisposed();
        InnerRef.SetMaskBitmap(maskBitmap);
    }

    /// <summary>
    /// A null dstMask is forwarded as null, so copies without a mask behave exactly as they do on
    /// the inner object.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CopyPixels(RegionPtr<TContent> dstContent, RegionPtr<TMask>? dstMask, Point2Int32 sourceOffset)
    {
        VerifyNotDisposed();
        InnerRef.CopyPixels(dstContent, dstMask, sourceOffset);
    }

    public PixelFormat ContentPixelFormat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // Property reads also fail once the proxy is disposed, not just the method calls.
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
