/*
 * Wraps an IDxgiObject so that GetParent and the internal member each run the proxy's disposal
 * check before forwarding to InnerRef. The constructor also checks the wrapped object once.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using Inner = PaintDotNet.Dxgi.IDxgiObject;

namespace PaintDotNet.Dxgi.Proxies;

internal sealed class IDxgiObjectProxy
    : ObjectRefProxy<Inner>, IDxgiObject
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiObjectProxy(Inner objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IObjectRef GetParent()
    {
        VerifyNotDisposed();
        // The parent comes back exactly as the inner object returns it, and this method does not
        // wrap it in a proxy.
        return InnerRef.GetParent();
    }

    [Obsolete("", error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
