/*
 * Wraps a typed ITileCachedMaskedBitmapSource so that tile lookups, pixel copies and property
 * reads each check the proxy's disposal state and then forward to the wrapped cache. The interface
 * is reachable in two forms, typed and non-generic, and each form of Source goes to the matching
 * member of the inner object. Tile handles and the underlying source come back exactly as the
 * inner object returns them.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class ITileCachedMaskedBitmapSourceProxy<TContent, TMask>
    : ObjectRefProxy<ITileCachedMaskedBitmapSource<TContent, TMask>>,
    ITileCachedMaskedBitmapSource<TContent, TMask>
    where TContent : unmanaged, INaturalPixelInfo
    where TMask : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ITileCachedMaskedBitmapSourceProxy(ITileCachedMaskedBitmapSource<TContent, TMask> objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The wrapped cache is checked after the base constructor, so no proxy is created over a
        // disposed cache.
        objectRef.VerifyNotDisposed();
    }

    public IMaskedBitmapSource<TContent, TMask> Source
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // This returns the typed source. The non-generic form is handled separately below.
            return InnerRef.Source;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RefHandle<IMaskedBitmap<TContent, TMask>> GetTileHandle(int tileColumn, int tileRow)
    {
        VerifyNotDisposed();
        // The proxy does no range checking on tileColumn or tileRow. Any such check belongs to the
        // inner object.
        return InnerRef.GetTileHandle(tileColumn, tileRow);
    }

    /// <summary>
    /// This explicit implementation serves callers that hold the non-generic interface.
    /// </summary>
    IMaskedBitmapSource ITileCachedMaskedBitmapSource.Source
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The cast sends the call to the inner object's non-generic Source rather than the
            // typed one, so both forms report what the inner object reports for each.
            return ((ITileCachedMaskedBitmapSource)InnerRef).Source;
        }
    }

    public int TileEdgeLog2
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The value is forwarded without any change or conversion.
            return InnerRef.TileEdgeLog2;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CopyPixels(RegionPtr<TContent> dstContent, RegionPtr<TMask>? dstMask, Point2Int32 sourceOffset)
    {
        VerifyNotDisposed();
        // A null dstMask is passed through as null.
        InnerRef.CopyPixels(dstContent, dstMask, sourceOffset);
    }

    public PixelFormat ContentPixelFormat
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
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
