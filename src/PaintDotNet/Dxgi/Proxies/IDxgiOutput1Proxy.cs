/*
 * Wraps an IDxgiOutput1 object. Description and GetParent each pass the proxy's disposal check
 * before reading from InnerRef, and the constructor checks the wrapped object once. Value is an
 * alias for DxgiOutputDescription.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using Inner = PaintDotNet.Dxgi.IDxgiOutput1;
using Value = PaintDotNet.Dxgi.DxgiOutputDescription;
using Inner0 = PaintDotNet.Dxgi.IDxgiOutput;

namespace PaintDotNet.Dxgi.Proxies;

internal sealed class IDxgiOutput1Proxy
    : ObjectRefProxy<Inner>, IDxgiOutput1
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiOutput1Proxy(Inner objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This checks the wrapped object, not the proxy, after the base constructor has taken it.
        objectRef.VerifyNotDisposed();
    }   

    public Value Description
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The description is returned as a DxgiOutputDescription value straight from InnerRef
            // on each get, and nothing is cached.
            return InnerRef.Description;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IObjectRef GetParent()
    {
        VerifyNotDisposed();
        return InnerRef.GetParent();
    }

    [Obsolete("", error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
