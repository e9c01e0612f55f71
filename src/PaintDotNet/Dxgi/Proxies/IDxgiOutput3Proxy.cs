/*
 * Wraps an IDxgiOutput3 object, typed through the Inner3 alias, and adds CheckOverlaySupport on
 * top of the overlay flag, description and parent members. Each member runs the proxy's disposal
 * check and then forwards unchanged to InnerRef. The constructor checks the wrapped object once.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using Value = PaintDotNet.Dxgi.DxgiOutputDescription;
using Inner0 = PaintDotNet.Dxgi.IDxgiOutput;
using Inner2 = PaintDotNet.Dxgi.IDxgiOutput2;
using Inner3 = PaintDotNet.Dxgi.IDxgiOutput3;

namespace PaintDotNet.Dxgi.Proxies;

internal sealed class IDxgiOutput3Proxy
    : ObjectRefProxy<Inner3>, IDxgiOutput3
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiOutput3Proxy(Inner3 objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }   

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DxgiOverlaySupportFlags CheckOverlaySupport(DxgiFormat format, IObjectRef concernedDevice)
    {
        VerifyNotDisposed();
        // format and concernedDevice are forwarded without any checks here. The flags returned by
        // the inner output are passed back to the caller as they are.
        return InnerRef.CheckOverlaySupport(format, concernedDevice);
    }

    public bool SupportsOverlays
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The proxy keeps no copy of this value, so it is read from InnerRef on every access.
            return InnerRef.SupportsOverlays;
        }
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
