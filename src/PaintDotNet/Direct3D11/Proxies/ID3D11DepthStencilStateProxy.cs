/*
 * A factory casts a generic object reference to a depth-stencil state and wraps it in the proxy
 * below, which only adds a disposal check in front of the wrapped object.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct3D11.Proxies;
internal sealed class ID3D11DepthStencilStateProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // This is a direct cast, so an object of any other type throws InvalidCastException here
        // and no proxy is built.
        return new ID3D11DepthStencilStateProxy((ID3D11DepthStencilState)objectRef, proxyOptions);
    }
}

internal sealed class ID3D11DepthStencilStateProxy
    : ObjectRefProxy<ID3D11DepthStencilState>, ID3D11DepthStencilState
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11DepthStencilStateProxy(ID3D11DepthStencilState objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        IsDisposedExtensions.VerifyNotDisposed(objectRef);
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();

        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
