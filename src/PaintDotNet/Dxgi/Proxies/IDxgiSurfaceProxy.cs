/*
 * Wraps an IDxgiSurface object reference in a proxy implementing IDxgiSurface. Every member
 * follows one order: VerifyNotDisposed on the proxy, then the same call on InnerRef, whose result
 * is returned as is.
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
internal sealed class IDxgiSurfaceProxy
    : ObjectRefProxy<IDxgiSurface>,
        IDxgiSurface
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiSurfaceProxy(IDxgiSurface objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Unlike the members, the constructor checks objectRef itself, after the base constructor
        // has stored it.
        objectRef.VerifyNotDisposed();
    }

    public DxgiSurfaceDescription Description
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            // Nothing is cached, so each read of Description reaches the wrapped surface.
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
