/*
 * Wraps an IImageSource in a proxy that implements IImageSource, built by an internal factory from
 * an untyped IObjectRef. Each member forwards to InnerRef, and the proxy adds no state of its own.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class ImageSourceProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        // Throws InvalidCastException when objectRef is not an IImageSource.
        return new ImageSourceProxy((IImageSource)objectRef, proxyOptions);
    }
}

/// <summary>
/// Provides a proxied <see cref="IImageSource"/> object reference.
/// </summary>
public class ImageSourceProxy
    : ObjectRefProxy<IImageSource>,
    IImageSource
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ImageSourceProxy(
        IImageSource objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
    }

    #region IImageSource Methods

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void OfferResources()
    {
        this.InnerRef.OfferResources();
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryReclaimResources()
    {
        // The reclaim result comes back from the wrapped source unchanged, including false.
        return this.InnerRef.TryReclaimResources();
    }

    #endregion

    #region IFactoryProperty Methods

    /// <inheritdoc/>
    public IDirect2DFactory1 Factory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.InnerRef.Factory;
    }

    /// <inheritdoc/>
    IDirect2DFactory IFactoryProperty.Factory
    {
        // The cast to IFactoryProperty picks the IDirect2DFactory-typed Factory rather than the
        // IDirect2DFactory1-typed one returned by the public property.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => ((IFactoryProperty)this.InnerRef).Factory;
    }
    #endregion
}
