/*
 * IDxgiDevice2ProxyFactory builds an IDxgiDevice2Proxy from a general IObjectRef by casting it to
 * IDxgiDevice2. The proxy runs its own disposal check and then forwards the adapter, GPU thread
 * priority and parent members to InnerRef unchanged.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Dxgi.Proxies;

internal sealed class IDxgiDevice2ProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        // A non-null object that does not implement IDxgiDevice2 fails this cast with
        // InvalidCastException before any proxy exists.
        return new IDxgiDevice2Proxy((IDxgiDevice2)objectRef, proxyOptions);
    }
}

internal sealed class IDxgiDevice2Proxy
    : ObjectRefProxy<IDxgiDevice2>
    , IDxgiDevice2
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiDevice2Proxy(IDxgiDevice2 objectRef, ObjectRefProxyOptions proxyOptions)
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
