/*
 * Wraps an IDxgiOutput2 object and adds SupportsOverlays to the description and parent members.
 * Every getter and method runs the proxy's disposal check and then forwards to InnerRef. The
 * constructor checks the wrapped object once.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using Inner = PaintDotNet.Dxgi.IDxgiOutput2;
using Value = PaintDotNet.Dxgi.DxgiOutputDescription;
using Inner0 = PaintDotNet.Dxgi.IDxgiOutput;

namespace PaintDotNet.Dxgi.Proxies;

internal sealed class IDxgiOutput2Proxy
    : ObjectRefProxy<Inner>, IDxgiOutput2
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiOutput2Proxy(Inner objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }   

    public bool SupportsOverlays
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The flag is read from the inner output on each access, so the proxy holds no copy
            // that could go stale.
            return InnerRef.SupportsOverlays;
        }
    }
    
    public Value Description
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The check comes first, then the DxgiOutputDescription value is returned exactly as
            // InnerRef gives it.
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
