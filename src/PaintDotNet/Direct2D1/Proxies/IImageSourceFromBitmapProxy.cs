/*
 * Wraps a bitmap-backed image source so that each member first checks that this proxy is not
 * disposed and then forwards to the inner reference. The constructor also checks the inner
 * reference, so both lifetimes are tested at creation, but afterwards only this proxy's state is
 * checked before forwarding.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Proxies;

/// <summary>
/// Forwarding proxy for bitmap-backed image sources; every member checks this proxy's disposal
/// first, then forwards.
/// </summary>
internal sealed class IImageSourceFromBitmapProxy
    : ObjectRefProxy<IImageSourceFromBitmap>,
      IImageSourceFromBitmap
{
    /// <summary>
    /// The base constructor stores the reference under the proxy options before the inner disposal
    /// check runs.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IImageSourceFromBitmapProxy(IImageSourceFromBitmap objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Refuses to wrap a reference that has already been disposed.
        objectRef.VerifyNotDisposed();
    }

    /// <summary>
    /// Returns the inner bitmap source as is, not wrapped in a proxy, so it is not bound to this
    /// proxy's lifetime.
    /// </summary>
    public IBitmapSource Source
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.Source;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void EnsureCached(RectInt32 rectToFill)
    {
        this.VerifyNotDisposed();

        this.InnerRef.EnsureCached(rectToFill);
    }

    /// <summary>
    /// A null rectangle, the default, is passed through unchanged; the explicit interface member
    /// below also routes here.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void TrimCache(in RectInt32? rectToPreserve = null)
    {
        this.VerifyNotDisposed();

        this.InnerRef.TrimCache(in rectToPreserve);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void OfferResources()
    {
        this.VerifyNotDisposed();
        InnerRef.OfferResources();
    }

    /// <summary>
    /// The inner result is returned unchanged; it pairs with OfferResources above.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryReclaimResources()
    {
        this.VerifyNotDisposed();
        return InnerRef.TryReclaimResources();
    }

    public IDirect2DFactory Factory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.Factory;
        }
    }

    /// <summary>
    /// The out pointer is handed to the inner reference unchecked, and its HRESULT is returned
    /// directly.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT GetFactory(ID2D1Factory7** ppFactory7)
    {
        this.VerifyNotDisposed();
        return InnerRef.GetFactory(ppFactory7);
    }

    /// <summary>
    /// The cast reaches the inner object's explicit implementation of the same member.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        this.VerifyNotDisposed();
        ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
    }

    /// <summary>
    /// The explicit member forwards to the public overload so both paths share the disposal check.
    /// </summary>
    void IImageSourceFromBitmap.TrimCache(in RectInt32? rectToPreserve) => TrimCache(in rectToPreserve);
}
