/*
 * IDxgiDeviceProxyFactory turns a general IObjectRef into an IDxgiDeviceProxy by casting it to
 * IDxgiDevice. The proxy forwards the adapter, GPU thread priority and parent members to InnerRef,
 * each after its own disposal check.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Dxgi.Proxies;

internal sealed class IDxgiDeviceProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        return new IDxgiDeviceProxy((IDxgiDevice)objectRef, proxyOptions);
    }
}

internal sealed class IDxgiDeviceProxy
    : ObjectRefProxy<IDxgiDevice>
    , IDxgiDevice
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiDeviceProxy(IDxgiDevice objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the device being wrapped, not the proxy itself, so its disposal state is tested
        // before the proxy is handed out.
        objectRef.VerifyNotDisposed();
    }

    public IDxgiAdapter Adapter
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.Adapter;
        }
    }

    public int GpuThreadPriority
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.GpuThreadPriority;
        }

        // The setter forwards the value untouched, so range limits belong to the wrapped device;
        // reads in the getter above likewise come fresh from it.
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();

            InnerRef.GpuThreadPriority = value;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IObjectRef GetParent()
    {
        VerifyNotDisposed();

        return InnerRef.GetParent();
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();

        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
