/*
 * Wraps an IDeviceColorContext and gives read-only access to its color space, DXGI color space,
 * profile hash, simple profile, type and profile bytes. Each member runs the proxy's
 * VerifyNotDisposed check before reading InnerRef. The companion factory class casts an IObjectRef
 * to IDeviceColorContext and builds the proxy with the given options.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IDeviceColorContextProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(Opts.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IDeviceColorContextProxy((IDeviceColorContext)objectRef, proxyOptions);
    }
}

internal sealed class IDeviceColorContextProxy
    : ObjectRefProxy<IDeviceColorContext>
    , IDeviceColorContext
{
    [MethodImpl(Opts.AggressiveInlining)]
    public IDeviceColorContextProxy(IDeviceColorContext objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped color context at construction, so the proxy is not built around one
        // that already fails that check.
        objectRef.VerifyNotDisposed();
    }
    public DeviceColorSpace ColorSpace
    {
        [MethodImpl(Opts.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.ColorSpace;
        }
    }
    public PaintDotNet.Dxgi.DxgiColorSpace DxgiColorSpace
    {
        [MethodImpl(Opts.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.DxgiColorSpace;
        }
    }
    public ColorProfileBigHash? ProfileBytesBigHash
    {
        [MethodImpl(Opts.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            // The nullable hash is returned as the inner context gives it; a null value is passed
            // on, not replaced.
            return InnerRef.ProfileBytesBigHash;
        }
    }
    public SimpleColorProfile SimpleColorProfile
    {
        [MethodImpl(Opts.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.SimpleColorProfile;
        }
    }
    public DeviceColorContextType Type
    {
        [MethodImpl(Opts.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Type;
        }
    }
    [MethodImpl(Opts.AggressiveInlining)]
    public ReadOnlyMemory<byte> GetProfileBytes()
    {
        VerifyNotDisposed();
        // The returned memory is whatever the inner context supplies. The disposal check covers
        // only this call, not later reads of that memory.
        return InnerRef.GetProfileBytes();
    }
    public IDirect2DFactory Factory
    {
        [MethodImpl(Opts.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Factory;
        }
    }
    [MethodImpl(Opts.AggressiveInlining)]
    public unsafe HRESULT GetFactory(TerraFX.Interop.DirectX.ID2D1Factory7** ppFactory7)
    {
        VerifyNotDisposed();
        return InnerRef.GetFactory(ppFactory7);
    }
    /// <summary>
    /// Obsolete with error set, so no code can call it directly; it runs only through the
    /// IInternalImpl interface.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
