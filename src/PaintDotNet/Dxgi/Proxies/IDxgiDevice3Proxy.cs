/*
 * IDxgiDevice3ProxyFactory casts a general IObjectRef to IDxgiDevice3 and wraps it in
 * IDxgiDevice3Proxy. Trim, the adapter, the GPU thread priority and the parent are each forwarded
 * to InnerRef after the proxy's disposal check, and the proxy keeps no state of its own between
 * calls.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Dxgi.Proxies;

internal sealed class IDxgiDevice3ProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        return new IDxgiDevice3Proxy((IDxgiDevice3)objectRef, proxyOptions);
    }
}

internal sealed class IDxgiDevice3Proxy
    : ObjectRefProxy<IDxgiDevice3>
    , IDxgiDevice3
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiDevice3Proxy(IDxgiDevice3 objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    /// <summary>
    /// Nothing is returned and nothing is recorded, so whatever Trim does happens entirely inside
    /// the wrapped device.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Trim()
    {
        VerifyNotDisposed();

        InnerRef.Trim();
    }

    public IDxgiAdapter Adapter
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            // The adapter comes back as the wrapped device returns it and is not given a proxy
            // here.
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

        // The priority is passed through unchecked; only the disposal check guards the write.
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
