/*
 * Provides a factory and a proxy for ID3D11View references. The factory casts a general IObjectRef
 * and builds the proxy, which wraps the view through ObjectRefProxy and verifies disposal state
 * before delegating.
 */
using System;
using System.Buffers;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;
using static PaintDotNet.ComponentModel.ObjectRefProxyHelpers;

namespace PaintDotNet.Direct3D11.Proxies;

internal sealed class ID3D11ViewProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ID3D11ViewProxy((ID3D11View)objectRef, proxyOptions);
    }
}

internal sealed class ID3D11ViewProxy
    : ObjectRefProxy<ID3D11View>
    , ID3D11View
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11ViewProxy(ID3D11View objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        // The check applies to this proxy, not to the inner view, and it comes before the call is
        // forwarded through IInternalImpl.
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
