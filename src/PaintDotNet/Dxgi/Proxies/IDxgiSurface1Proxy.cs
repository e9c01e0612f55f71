/*
 * Exposes an IDxgiSurface1 object reference through a proxy of the same interface. The class is
 * declared partial, and each member shown checks the proxy with VerifyNotDisposed and then
 * forwards to InnerRef, so Description, GetDevice and GetParent report exactly what the wrapped
 * surface reports.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Dxgi.Proxies;

[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed partial class IDxgiSurface1Proxy
    : ObjectRefProxy<IDxgiSurface1>,
        IDxgiSurface1
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiSurface1Proxy(IDxgiSurface1 objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped surface once the base constructor has run.
        objectRef.VerifyNotDisposed();
    }

    public DxgiSurfaceDescription Description
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // The description is read from InnerRef on every access rather than stored in the
            // proxy.
            VerifyNotDisposed();

            return InnerRef.Description;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IObjectRef GetDevice()
    {
        VerifyNotDisposed();

        return InnerRef.GetDevice();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IObjectRef GetParent()
    {
        VerifyNotDisposed();

        return InnerRef.GetParent();
    }

    [Obsolete(Constants.InternalImplOnlyMsg, error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();

        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
