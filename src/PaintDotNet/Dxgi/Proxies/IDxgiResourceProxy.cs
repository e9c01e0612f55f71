/*
 * Proxies an IDxgiResource object reference: each member calls VerifyNotDisposed on the proxy
 * first and then forwards to InnerRef, returning its result unchanged.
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
internal sealed class IDxgiResourceProxy
    : ObjectRefProxy<IDxgiResource>,
        IDxgiResource
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiResourceProxy(IDxgiResource objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This check targets the wrapped reference, and it runs only after the base constructor
        // has taken objectRef and the options.
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IObjectRef GetDevice()
    {
        VerifyNotDisposed();

        // Neither GetDevice nor GetParent caches anything; each call asks InnerRef again.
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
