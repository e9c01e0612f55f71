/*
 * IDxgiAdapter4ProxyFactory turns a general IObjectRef into an IDxgiAdapter4Proxy, and that proxy
 * wraps the adapter so that each member runs the proxy's disposal check before forwarding to
 * InnerRef. The factory's cast is its only type check, so it must be given an object that
 * implements IDxgiAdapter4. Beside the newest Description, three older description shapes are kept
 * as explicit interface implementations, each reached on the wrapped object through the matching
 * interface.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Dxgi.Proxies;

internal sealed class IDxgiAdapter4ProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        // This is a plain cast, so a non-null object that does not implement IDxgiAdapter4 throws
        // InvalidCastException here and no proxy is created.
        return new IDxgiAdapter4Proxy((IDxgiAdapter4)objectRef, proxyOptions);
    }
}

internal sealed class IDxgiAdapter4Proxy
    : ObjectRefProxy<IDxgiAdapter4>
    , IDxgiAdapter4
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiAdapter4Proxy(IDxgiAdapter4 objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the adapter being wrapped, not the proxy, which cannot have been used yet.
        objectRef.VerifyNotDisposed();
    }

    public DxgiAdapterDescription3 Description
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.Description;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DxgiQueryVideoMemoryInfo QueryVideoMemoryInfo(
        int nodeIndex,
        DxgiMemorySegmentGroup memorySegmentGroup)
    {
        VerifyNotDisposed();

        return InnerRef.QueryVideoMemoryInfo(
            nodeIndex,
            memorySegmentGroup);
    }

    /// <summary>
    /// On its own, InnerRef.Description would bind to the DxgiAdapterDescription3 property. The
    /// cast to IDxgiAdapter2 selects the older property instead, and the two other explicit getters
    /// below work the same way.
    /// </summary>
    DxgiAdapterDescription2 IDxgiAdapter2.Description
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return ((IDxgiAdapter2)InnerRef).Description;
        }
    }

    DxgiAdapterDescription1 IDxgiAdapter1.Description
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return ((IDxgiAdapter1)InnerRef).Description;
        }
    }

    DxgiAdapterDescription IDxgiAdapter.Description
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return ((IDxgiAdapter)InnerRef).Description;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public long? CheckInterfaceSupport(in Guid interfaceName)
    {
        VerifyNotDisposed();

        return InnerRef.CheckInterfaceSupport(
            in interfaceName);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiOutput GetOutput(int outputIndex)
    {
        VerifyNotDisposed();

        return InnerRef.GetOutput(outputIndex);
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
