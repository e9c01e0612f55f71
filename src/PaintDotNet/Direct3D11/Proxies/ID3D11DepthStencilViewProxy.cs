/*
 * Pairs a factory with a proxy for depth-stencil views: the factory casts and constructs, and the
 * proxy checks the wrapped view once when built and checks itself before each forward.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct3D11.Proxies;
internal sealed class ID3D11DepthStencilViewProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ID3D11DepthStencilViewProxy((ID3D11DepthStencilView)objectRef, proxyOptions);
    }
}

internal sealed class ID3D11DepthStencilViewProxy
    : ObjectRefProxy<ID3D11DepthStencilView>, ID3D11DepthStencilView
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11DepthStencilViewProxy(ID3D11DepthStencilView objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        IsDisposedExtensions.VerifyNotDisposed(objectRef);
    }

    /// <summary>
    /// The error-level Obsolete attribute turns any source reference to this member into a compile
    /// error; a call that comes through the interface still runs the check and forwards.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();

        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
