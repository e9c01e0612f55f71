/*
 * Wraps read-only bitmap layers in two forms, a plain one and one typed by TPixel. Each form has
 * its own factory that casts a general object reference to the layer interface and builds the
 * proxy. Every property read and method call on a proxy first runs VerifyNotDisposed on the proxy
 * and then returns what InnerRef gives, without caching. The TPixel form also implements the
 * non-generic layer members explicitly, casting the inner reference so the wrapped layer's own
 * non-generic implementations answer.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.FileTypes.Proxies;

internal sealed class IReadOnlyFileTypeBitmapLayerProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        => new IReadOnlyFileTypeBitmapLayerProxy((IReadOnlyFileTypeBitmapLayer)objectRef, proxyOptions);
}

internal sealed class IReadOnlyFileTypeBitmapLayerProxy
    : ObjectRefProxy<IReadOnlyFileTypeBitmapLayer>,
      IReadOnlyFileTypeBitmapLayer
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IReadOnlyFileTypeBitmapLayerProxy(IReadOnlyFileTypeBitmapLayer objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Runs once the base constructor has the reference, so an already disposed layer is
        // checked when the proxy is built.
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmap GetBitmapInternal()
    {
        this.VerifyNotDisposed();
        // Hands back the inner layer's bitmap object as it is, with no proxy around it.
        return this.InnerRef.GetBitmapInternal();
    }

    public LayerBlendMode BlendMode
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.BlendMode;
        }
    }

    public IReadOnlyFileTypeLayerMetadata Metadata
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.Metadata;
        }
    }

    public string Name
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            // Name and NameRaw are forwarded separately, so whatever difference the inner layer
            // makes between them is kept.
            return InnerRef.Name;
        }
    }

    public string NameRaw
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.NameRaw;
        }
    }

    public float Opacity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            // Opacity comes through as the inner layer's float, with no clamping or scaling here.
            return InnerRef.Opacity;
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

    public SizeInt32 Size
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.Size;
        }
    }

    public bool Visible
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.Visible;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeBitmapSource GetBitmap()
    {
        this.VerifyNotDisposed();
        return InnerRef.GetBitmap();
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        this.VerifyNotDisposed();
        ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
    }
}

internal sealed class IReadOnlyFileTypeBitmapLayerProxyFactory<TPixel> : ObjectRefProxyFactory
    where TPixel : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        => new IReadOnlyFileTypeBitmapLayerProxy<TPixel>((IReadOnlyFileTypeBitmapLayer<TPixel>)objectRef, proxyOptions);
}

internal sealed class IReadOnlyFileTypeBitmapLayerProxy<TPixel>
    : ObjectRefProxy<IReadOnlyFileTypeBitmapLayer<TPixel>>,
      IReadOnlyFileTypeBitmapLayer<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IReadOnlyFileTypeBitmapLayerProxy(IReadOnlyFileTypeBitmapLayer<TPixel> objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Same construction-time check as the non-generic proxy, here on the typed layer.
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmap<TPixel> GetBitmapInternal()
    {
        this.VerifyNotDisposed();
        // Returns the typed bitmap, so callers holding this proxy by its generic interface get
        // IBitmap<TPixel> without a cast.
        return this.InnerRef.GetBitmapInternal();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IFileTypeBitmapSource<TPixel> GetBitmap()
    {
        this.VerifyNotDisposed();
        return InnerRef.GetBitmap();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    IBitmap IReadOnlyFileTypeBitmapLayer.GetBitmapInternal()
    {
        this.VerifyNotDisposed();
        // Callers using the non-generic layer interface arrive here; the cast makes the inner
        // layer's own non-generic GetBitmapInternal run, and the result is typed only as IBitmap.
        return ((IReadOnlyFileTypeBitmapLayer)this.InnerRef).GetBitmapInternal();
    }

    public LayerBlendMode BlendMode
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            // BlendMode, Metadata and the properties below forward one to one, matching the
            // non-generic proxy.
            return InnerRef.BlendMode;
        }
    }

    public IReadOnlyFileTypeLayerMetadata Metadata
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.Metadata;
        }
    }

    public string Name
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.Name;
        }
    }

    public string NameRaw
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.NameRaw;
        }
    }

    public float Opacity
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.Opacity;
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

    public SizeInt32 Size
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            // Size is read from the inner layer on each access, so it follows the layer rather
            // than a value taken at construction.
            return InnerRef.Size;
        }
    }

    public bool Visible
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.Visible;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    IFileTypeBitmapSource IReadOnlyFileTypeLayer.GetBitmap()
    {
        this.VerifyNotDisposed();
        // Same routing for GetBitmap through IReadOnlyFileTypeLayer: after the proxy's check, the
        // cast reaches the inner layer's non-generic implementation.
        return ((IReadOnlyFileTypeLayer)this.InnerRef).GetBitmap();
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        this.VerifyNotDisposed();
        ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
    }
}
