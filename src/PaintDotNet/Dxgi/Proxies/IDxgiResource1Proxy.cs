/*
 * Forwards IDxgiResource1 members to the wrapped reference held by the ObjectRefProxy base.
 * GetDevice and GetParent call VerifyNotDisposed on the proxy and then return whatever InnerRef
 * gives back, with no wrapping or caching here.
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
internal sealed class IDxgiResource1Proxy
    : ObjectRefProxy<IDxgiResource1>,
        IDxgiResource1
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiResource1Proxy(IDxgiResource1 objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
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

    /// <summary>
    /// Declared obsolete as an error, so code calling it does not compile; the body forwards via an
    /// IInternalImpl cast of InnerRef after the same check.
    /// </summary>
    [Obsolete(Constants.InternalImplOnlyMsg, error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();

        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
