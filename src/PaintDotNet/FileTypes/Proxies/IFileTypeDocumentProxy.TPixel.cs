/*
 * Wraps a typed file-type document in a proxy that calls VerifyNotDisposed on itself and then
 * forwards each member to the inner document (InnerRef). Generic members, untyped
 * IFileTypeDocument members and read-only interface members all reach the same inner object.
 * Explicit members cast InnerRef to pick the inner implementation of that exact interface. Layers,
 * metadata, new bitmap layers and composite bitmaps are returned exactly as the inner document
 * gives them, not wrapped. It has no events, so it derives from the plain ObjectRefProxy.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IFileTypeDocumentProxy<TPixel>
    : ObjectRefProxy<IFileTypeDocument<TPixel>>,
      IFileTypeDocument<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeDocumentProxy(
        IFileTypeDocument<TPixel> objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped document, not the proxy, after the base constructor has stored it.
        objectRef.VerifyNotDisposed();
    }

    public IFileTypeLayerList<TPixel> Layers
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Layers;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeBitmapLayer<TPixel> CreateBitmapLayer()
    {
        VerifyNotDisposed();
        return InnerRef.CreateBitmapLayer();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeBitmapLayer<TPixel> CreateBitmapLayer(RegionPtr<TPixel> region)
    {
        VerifyNotDisposed();
        // The region is handed on unchanged and is not checked here.
        return InnerRef.CreateBitmapLayer(region);
    }

    IFileTypeLayerList IFileTypeDocument.Layers
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // Returns the inner document's own untyped Layers implementation rather than reusing
            // the typed property.
            return ((IFileTypeDocument)InnerRef).Layers;
        }
    }

    public IFileTypeDocumentMetadata Metadata
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Metadata;
        }
    }

    public Resolution Resolution
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Resolution;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            // The setter also checks disposal first, so writes are guarded the same way as reads.
            InnerRef.Resolution = value;
        }
    }
    
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    IFileTypeBitmapLayer IFileTypeDocument.CreateBitmapLayer()
    {
        VerifyNotDisposed();
        return ((IFileTypeDocument)InnerRef).CreateBitmapLayer();
    }
    
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetColorContext(IColorContext colorContext)
    {
        VerifyNotDisposed();
        InnerRef.SetColorContext(colorContext);
    }

    IReadOnlyFileTypeLayerList<TPixel> IReadOnlyFileTypeDocument<TPixel>.Layers
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IReadOnlyFileTypeDocument<TPixel>)InnerRef).Layers;
        }
    }

    public IFileTypeDocumentFactory Factory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Factory;
        }
    }

    IReadOnlyFileTypeLayerList IReadOnlyFileTypeDocument.Layers
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IReadOnlyFileTypeDocument)InnerRef).Layers;
        }
    }

    IReadOnlyFileTypeDocumentMetadata IReadOnlyFileTypeDocument.Metadata
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IReadOnlyFileTypeDocument)InnerRef).Metadata;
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

    Resolution IReadOnlyFileTypeDocument.Resolution
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return ((IReadOnlyFileTypeDocument)InnerRef).Resolution;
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
    public IColorContext GetColorContext()
    {
        VerifyNotDisposed();
        return InnerRef.GetColorContext();
    }

    /// <summary>
    /// Routes the read-only interface call through the public method below, so the disposal check
    /// runs there once.
    /// </summary>
    IFileTypeCompositeBitmap IReadOnlyFileTypeDocument.GetCompositeBitmap(in PixelFormat pixelFormat) =>
        GetCompositeBitmap(in pixelFormat);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeCompositeBitmap GetCompositeBitmap(in PixelFormat pixelFormat)
    {
        VerifyNotDisposed();
        // in passes the PixelFormat by read-only reference through both calls, so the struct is
        // not copied at each hop.
        return InnerRef.GetCompositeBitmap(in pixelFormat);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IColorProfile? TryGetColorProfile()
    {
        VerifyNotDisposed();
        // A null result from the inner document is returned as is, so callers must handle a
        // missing profile.
        return InnerRef.TryGetColorProfile();
    }
    
    [Obsolete(ObsoleteUtil.InternalImplementationOnlyMessage, error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        // Because of error: true, any C# call to this member fails to compile. The body only
        // forwards the call.
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
