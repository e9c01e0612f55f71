/*
 * Proxies an IDxgiOutput6 object reference: every member checks the proxy with VerifyNotDisposed
 * and then forwards to InnerRef, returning the result unchanged. IDxgiOutput6 exposes Description
 * as a DxgiOutputDescription1, while IDxgiOutput still requires a DxgiOutputDescription, so the
 * class carries both, the older one as an explicit interface implementation.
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
internal sealed class IDxgiOutput6Proxy
    : ObjectRefProxy<IDxgiOutput6>,
        IDxgiOutput6
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiOutput6Proxy(IDxgiOutput6 objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Runs after the base constructor and checks the wrapped reference, not the proxy.
        objectRef.VerifyNotDisposed();
    }

    /// <summary>
    /// Returns the DxgiOutputDescription1 form; callers that reach the proxy through IDxgiOutput
    /// get the explicit property further below instead.
    /// </summary>
    public DxgiOutputDescription1 Description
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.Description;
        }
    }

    public DxgiHardwareCompositionSupportFlags HardwareCompositionSupport
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.HardwareCompositionSupport;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiOutputDuplication DuplicateOutput1(IObjectRef device, DxgiOutputDuplicationFlags flags, ReadOnlySpan<DxgiFormat> supportedFormats)
    {
        VerifyNotDisposed();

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

    DxgiOutputDescription IDxgiOutput.Description
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            // The cast is needed because on an IDxgiOutput6 reference the name Description
            // resolves to the DxgiOutputDescription1 property; without it this getter would not
            // yield the older type.
            return ((IDxgiOutput)InnerRef).Description;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IObjectRef GetParent()
    {
        VerifyNotDisposed();

        return InnerRef.GetParent();
    }

    /// <summary>
    /// Marked obsolete with error set, so any direct call fails to compile; the body still forwards
    /// through an IInternalImpl cast of InnerRef.
    /// </summary>
    [Obsolete(Constants.InternalImplOnlyMsg, error: true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();

        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
