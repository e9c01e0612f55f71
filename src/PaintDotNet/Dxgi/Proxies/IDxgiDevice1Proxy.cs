/*
 * IDxgiDevice1ProxyFactory casts a general IObjectRef to IDxgiDevice1 and wraps it in
 * IDxgiDevice1Proxy. The proxy exposes the device's adapter, its GPU thread priority and its
 * parent, running its disposal check before each forward to InnerRef.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Dxgi.Proxies;

internal sealed class IDxgiDevice1ProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        return new IDxgiDevice1Proxy((IDxgiDevice1)objectRef, proxyOptions);
    }
}

internal sealed class IDxgiDevice1Proxy
    : ObjectRefProxy<IDxgiDevice1>
    , IDxgiDevice1
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiDevice1Proxy(IDxgiDevice1 objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    public IDxgiAdapter Adapter
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            // The adapter is returned exactly as the wrapped device gives it and is not wrapped in
            // a proxy here.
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

        // The value reaches the wrapped device unchecked, so any range limits on the priority are
        // enforced there; the disposal check still runs before the write.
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
