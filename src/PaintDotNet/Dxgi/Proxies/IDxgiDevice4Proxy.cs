/*
 * IDxgiDevice4ProxyFactory casts a general IObjectRef to IDxgiDevice4 and wraps it in
 * IDxgiDevice4Proxy. The proxy forwards Trim, the adapter, the GPU thread priority and the parent
 * to InnerRef, running its own disposal check first every time and holding no other state.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Dxgi.Proxies;

internal sealed class IDxgiDevice4ProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        // A non-null object that does not implement IDxgiDevice4 throws InvalidCastException at
        // this cast.
        return new IDxgiDevice4Proxy((IDxgiDevice4)objectRef, proxyOptions);
    }
}

internal sealed class IDxgiDevice4Proxy
    : ObjectRefProxy<IDxgiDevice4>
    , IDxgiDevice4
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiDevice4Proxy(IDxgiDevice4 objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    /// <summary>
    /// No result comes back and the proxy records nothing, so the effect of Trim lives wholly in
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

        // The value is not range-checked here, so limits on the priority are left to the wrapped
        // device.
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
