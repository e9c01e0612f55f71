/*
 * Wraps an IDeviceBrush so that each property get or set and each method first runs the proxy's
 * own VerifyNotDisposed check and then forwards to InnerRef. The companion factory casts an
 * IObjectRef to IDeviceBrush to build it.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IDeviceBrushProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(Opts.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IDeviceBrushProxy((IDeviceBrush)objectRef, proxyOptions);
    }
}

internal sealed class IDeviceBrushProxy
    : ObjectRefProxy<IDeviceBrush>
    , IDeviceBrush
{
    [MethodImpl(Opts.AggressiveInlining)]
    public IDeviceBrushProxy(IDeviceBrush objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped brush rather than the proxy, so a brush that is already disposed is
        // caught at construction.
        objectRef.VerifyNotDisposed();
    }
    public float Opacity
    {
        [MethodImpl(Opts.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Opacity;
        }
        [MethodImpl(Opts.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            // The value is forwarded as given; the proxy does no range check on opacity.
            InnerRef.Opacity = value;
        }
    }
    public Matrix3x2Float Transform
    {
        [MethodImpl(Opts.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Transform;
        }
        [MethodImpl(Opts.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            InnerRef.Transform = value;
        }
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
    /// Obsolete with error set, so direct calls fail to compile; it is reachable only through the
    /// IInternalImpl interface.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
