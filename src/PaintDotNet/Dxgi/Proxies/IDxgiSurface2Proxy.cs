/*
 * Wraps an IDxgiSurface2 so that each member first runs the proxy's disposal check and then
 * forwards to the inner surface, returning its result unchanged. The constructor checks the
 * wrapped object once, and each later call checks the proxy again, so disposal is caught before
 * the inner surface is reached.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Dxgi.Proxies;

/// <summary>
/// Proxy for IDxgiSurface2. Like the IDxgiSurface1 proxy, it forwards only inherited members, each
/// through the interface that declares it.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed partial class IDxgiSurface2Proxy
    : ObjectRefProxy<IDxgiSurface2>,
        IDxgiSurface2
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiSurface2Proxy(IDxgiSurface2 objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Fails early if the wrapped surface is already disposed.
        objectRef.VerifyNotDisposed();
    }

    public DxgiSurfaceDescription Description
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // This check runs before InnerRef is read, so a disposed proxy is caught before the
            // inner surface is touched.
            VerifyNotDisposed();

            return InnerRef.Description;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IObjectRef GetDevice()
    {
        VerifyNotDisposed();

        // The device reference is passed back as the inner surface returns it; this proxy does not
        // wrap it.
        return InnerRef.GetDevice();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IObjectRef GetParent()
    {
        VerifyNotDisposed();

        return InnerRef.GetParent();
    }

    /// <summary>
    /// The error-level Obsolete attribute turns any direct call to this member into a compile
    /// error.
    /// </summary>
    [Obsolete(Constants.InternalImplOnlyMsg, error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();

        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
