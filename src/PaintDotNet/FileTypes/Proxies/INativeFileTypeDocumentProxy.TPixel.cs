/*
 * Wraps a pixel-typed native file-type document so that each property read and method call first
 * runs VerifyNotDisposed on the proxy and then forwards to InnerRef, the reference handed to the
 * base ObjectRefProxy. The proxy keeps no state of its own, and everything it returns comes
 * straight from the wrapped document. Members that exist on both the generic and the non-generic
 * document interface are routed so the non-generic ones still pass the disposal check.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class INativeFileTypeDocumentProxy<TPixel>
    : ObjectRefProxy<INativeFileTypeDocument<TPixel>>,
      INativeFileTypeDocument<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public INativeFileTypeDocumentProxy(
        INativeFileTypeDocument<TPixel> objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Runs after the base constructor has stored the reference, so a document that is already
        // disposed is checked when the proxy is built, not only on first use.
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IColorProfile? GetColorProfile()
    {
        this.VerifyNotDisposed();
        return InnerRef.GetColorProfile();
    }
    
    /// <summary>
    /// Delegates to the public overload below rather than to InnerRef, so calls made through the
    /// non-generic interface also get this proxy's disposal check.
    /// </summary>
    IFileTypeCompositeBitmap IReadOnlyFileTypeDocument.GetCompositeBitmap(in PixelFormat pixelFormat)
        => this.GetCompositeBitmap(in pixelFormat);

    public IReadOnlyFileTypeLayerList<TPixel> Layers
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.Layers;
        }
    }

    public IFileTypeDocumentFactory Factory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.Factory;
        }
    }

    IReadOnlyFileTypeLayerList IReadOnlyFileTypeDocument.Layers
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            // The cast makes the inner document's non-generic Layers implementation answer, which
            // may be a different member from the generic Layers above.
            return ((IReadOnlyFileTypeDocument)this.InnerRef).Layers;
        }
    }

    public IReadOnlyFileTypeDocumentMetadata Metadata
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.Metadata;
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

    public Resolution Resolution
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
    public IColorContext? GetColorContext()
    {
        this.VerifyNotDisposed();
        return InnerRef.GetColorContext();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeCompositeBitmap GetCompositeBitmap(in PixelFormat pixelFormat)
    {
        this.VerifyNotDisposed();
        // The pixel format is passed by readonly reference with in, so the struct is not copied on
        // its way through the proxy.
        return InnerRef.GetCompositeBitmap(in pixelFormat);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IColorProfile? TryGetColorProfile()
    {
        this.VerifyNotDisposed();
        return InnerRef.TryGetColorProfile();
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        this.VerifyNotDisposed();
        ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
    }
}
