/*
 * Pairs a factory with a proxy for ID3D11UnorderedAccessView references. The factory narrows a
 * general IObjectRef to the view interface and constructs the proxy, and the proxy checks that
 * neither the wrapped view nor itself is disposed before delegating.
 */
using System;
using System.Buffers;
using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;
using static PaintDotNet.ComponentModel.ObjectRefProxyHelpers;

namespace PaintDotNet.Direct3D11.Proxies;

internal sealed class ID3D11UnorderedAccessViewProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException when objectRef does not implement
        // ID3D11UnorderedAccessView.
        return new ID3D11UnorderedAccessViewProxy((ID3D11UnorderedAccessView)objectRef, proxyOptions);
    }
}

internal sealed class ID3D11UnorderedAccessViewProxy
    : ObjectRefProxy<ID3D11UnorderedAccessView>
    , ID3D11UnorderedAccessView
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11UnorderedAccessViewProxy(ID3D11UnorderedAccessView objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        // The proxy's own disposal is checked first, and the call is then passed through the inner
        // reference cast to IInternalImpl.
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
