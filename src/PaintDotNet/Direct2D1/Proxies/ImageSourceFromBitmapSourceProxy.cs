/*
 * Wraps an IImageSourceFromBitmapSource in a proxy that implements the same interface, and an
 * internal factory builds it from an untyped IObjectRef. The cache calls, the resource offer and
 * reclaim pair, and both factory accessors all forward to InnerRef. Arguments and results pass
 * through unchanged, and the proxy adds no state.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class ImageSourceFromBitmapSourceProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        // Throws InvalidCastException when objectRef is not an IImageSourceFromBitmapSource.
        return new ImageSourceFromBitmapSourceProxy((IImageSourceFromBitmapSource)objectRef, proxyOptions);
    }
}

/// <summary>
/// Provides a proxied <see cref="IImageSourceFromBitmapSource"/> object
/// reference.
/// </summary>
public class ImageSourceFromBitmapSourceProxy
    : ObjectRefProxy<IImageSourceFromBitmapSource>,
    IImageSourceFromBitmapSource
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ImageSourceFromBitmapSourceProxy(
        IImageSourceFromBitmapSource objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
    }

    #region IImageSourceFromBitmapSource Properties

    /// <inheritdoc/>
    public IBitmapSource Source
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.InnerRef.Source;
    }

    #endregion

    #region IImageSourceFromBitmapSource Methods

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void EnsureCached(RectInt32 rectToFill)
    {
        // The rectangle is forwarded exactly as given; the proxy does no clipping or validation.
        this.InnerRef.EnsureCached(rectToFill);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void TrimCache(RectInt32 rectToPreserve)
    {
        this.InnerRef.TrimCache(rectToPreserve);
    }
    #endregion

    #region IImageSource Methods

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void OfferResources()
    {
        // Offer and reclaim calls reach the wrapped source in the order the caller issues them,
        // and the proxy does not track whether resources are currently offered.
        this.InnerRef.OfferResources();
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryReclaimResources()
    {
        return this.InnerRef.TryReclaimResources();
    }

    #endregion

    #region IFactoryProperty Methods

    /// <inheritdoc/>
    public IDirect2DFactory1 Factory
    {
        // No cast is needed here because the wrapped interface's own Factory already has type
        // IDirect2DFactory1.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.InnerRef.Factory;
    }

    /// <inheritdoc/>
    IDirect2DFactory IFactoryProperty.Factory
    {
        // Casting InnerRef to IFactoryProperty selects that interface's IDirect2DFactory-typed
        // Factory member instead of the IDirect2DFactory1-typed one read above.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => ((IFactoryProperty)this.InnerRef).Factory;
    }
    #endregion
}
