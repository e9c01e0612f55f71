/*
 * Exposes an IImageSource reference through a proxy that forwards every member to the inner
 * reference after checking that the proxy itself is not disposed. The constructor checks the
 * wrapped reference instead, so a proxy cannot be built over an object that is already disposed.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IImageSourceProxy
    : ObjectRefProxy<IImageSource>,
      IImageSource
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IImageSourceProxy(IImageSource objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void OfferResources()
    {
        this.VerifyNotDisposed();
        // Offering and reclaiming go straight to the inner object; the proxy keeps no resource
        // state of its own.
        this.InnerRef.OfferResources();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TryReclaimResources()
    {
        this.VerifyNotDisposed();
        return this.InnerRef.TryReclaimResources();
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

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public unsafe HRESULT GetFactory(ID2D1Factory7** ppFactory7)
    {
        this.VerifyNotDisposed();
        return InnerRef.GetFactory(ppFactory7);
    }

    /// <summary>
    /// Marked obsolete as an error so code cannot call it directly; it still checks disposal and
    /// then forwards.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        this.VerifyNotDisposed();
        ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
    }
}
