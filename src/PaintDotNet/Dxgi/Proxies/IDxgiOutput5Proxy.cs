/*
 * Wraps an IDxgiOutput5 object reference in a proxy that implements the same interface and
 * forwards every member to InnerRef, the wrapped reference held by the ObjectRefProxy base. Each
 * forwarding member first calls VerifyNotDisposed on the proxy, then makes the matching call on
 * InnerRef and returns its result unchanged, so arguments and results are never altered here.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Dxgi.Proxies;

[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class IDxgiOutput5Proxy
    : ObjectRefProxy<IDxgiOutput5>,
        IDxgiOutput5
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiOutput5Proxy(IDxgiOutput5 objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The base constructor runs first; this line then calls VerifyNotDisposed on the wrapped
        // reference itself rather than on the proxy.
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiOutputDuplication DuplicateOutput1(IObjectRef device, DxgiOutputDuplicationFlags flags, ReadOnlySpan<DxgiFormat> supportedFormats)
    {
        VerifyNotDisposed();

        // The span of supported formats is passed straight through, and the returned duplication
        // object comes from InnerRef as is, with no further proxy wrapped around it here.
        return InnerRef.DuplicateOutput1(device, flags, supportedFormats);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DxgiOverlayColorSpaceSupportFlags CheckOverlayColorSpaceSupport(DxgiFormat format, DxgiColorSpace colorSpace, IObjectRef concernedDevice)
    {
        VerifyNotDisposed();

        return InnerRef.CheckOverlayColorSpaceSupport(format, colorSpace, concernedDevice);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DxgiOverlaySupportFlags CheckOverlaySupport(DxgiFormat format, IObjectRef concernedDevice)
    {
        VerifyNotDisposed();

        return InnerRef.CheckOverlaySupport(format, concernedDevice);
    }

    public bool SupportsOverlays
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.SupportsOverlays;
        }
    }
    
    public DxgiOutputDescription Description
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

    [Obsolete(Constants.InternalImplOnlyMsg, error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();

        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
