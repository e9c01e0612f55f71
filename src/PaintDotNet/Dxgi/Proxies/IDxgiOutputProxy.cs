/*
 * Wraps an IDxgiOutput object. Description, GetParent and the internal member each run the proxy's
 * disposal check before forwarding to InnerRef, and the constructor checks the wrapped object
 * once.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using Inner = PaintDotNet.Dxgi.IDxgiOutput;
using Value = PaintDotNet.Dxgi.DxgiOutputDescription;

namespace PaintDotNet.Dxgi.Proxies;

internal sealed class IDxgiOutputProxy
    : ObjectRefProxy<Inner>, IDxgiOutput
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiOutputProxy(Inner objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This checks the wrapped object itself, after the base constructor has stored it, so the
        // proxy is not built over an object that fails that check.
        objectRef.VerifyNotDisposed();
    }   

    public Value Description
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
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
