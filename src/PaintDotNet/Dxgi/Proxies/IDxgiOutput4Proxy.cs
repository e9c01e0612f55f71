/*
 * Wraps an IDxgiOutput4 object, held through the Inner4 alias, and exposes color-space overlay
 * queries alongside the members of the earlier output interfaces. Each member follows the same
 * order: first the proxy's disposal check, then a direct forward to InnerRef with the result
 * returned unchanged. The constructor also checks the wrapped object once.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using Value = PaintDotNet.Dxgi.DxgiOutputDescription;
using Inner0 = PaintDotNet.Dxgi.IDxgiOutput;
using Inner2 = PaintDotNet.Dxgi.IDxgiOutput2;
using Inner3 = PaintDotNet.Dxgi.IDxgiOutput3;
using Inner4 = PaintDotNet.Dxgi.IDxgiOutput4;

namespace PaintDotNet.Dxgi.Proxies;

internal sealed class IDxgiOutput4Proxy
    : ObjectRefProxy<Inner4>, IDxgiOutput4
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiOutput4Proxy(Inner4 objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }   

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DxgiOverlayColorSpaceSupportFlags CheckOverlayColorSpaceSupport(DxgiFormat format, DxgiColorSpace colorSpace, IObjectRef concernedDevice)
    {
        VerifyNotDisposed();
        // All three arguments go to the inner output exactly as given. Which combinations of
        // format, colorSpace and device are supported is decided there, not in the proxy.
        return InnerRef.CheckOverlayColorSpaceSupport(format, colorSpace, concernedDevice);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DxgiOverlaySupportFlags CheckOverlaySupport(DxgiFormat format, IObjectRef concernedDevice)
    {
        VerifyNotDisposed();
        // The check runs before InnerRef is read, and the flags come back unchanged.
        return InnerRef.CheckOverlaySupport(format, concernedDevice);
    }

    public bool SupportsOverlays
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The value is read from InnerRef on every access and never cached.
            return InnerRef.SupportsOverlays;
        }
    }

    public Value Description
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The DxgiOutputDescription value is returned directly from the inner output after the
            // check.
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
