/*
 * Exposes an ITransformedImageSource reference through a proxy. Each member first checks that the
 * proxy is not disposed, then forwards to the inner reference. The constructor rejects an inner
 * reference that is already disposed, so after construction the only disposal state checked is the
 * proxy's own.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class ITransformedImageSourceProxy
    : ObjectRefProxy<ITransformedImageSource>,
      ITransformedImageSource
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ITransformedImageSourceProxy(ITransformedImageSource objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    public TransformedImageSourceProperties Properties
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            // Properties is a struct, so the caller gets a copy that stays usable after the proxy
            // is disposed.
            return this.InnerRef.Properties;
        }
    }

    public IImageSource Source
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            // The inner object's Source is returned as is, not wrapped in a proxy, so this proxy's
            // disposal check does not guard it afterward.
            return this.InnerRef.Source;
        }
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

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        // Marked obsolete as an error so code cannot call it; it still checks disposal before
        // forwarding.
        this.VerifyNotDisposed();
        ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
    }
}
