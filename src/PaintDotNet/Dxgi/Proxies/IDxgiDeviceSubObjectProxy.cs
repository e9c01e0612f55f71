/*
 * IDxgiDeviceSubObjectProxyFactory casts a general IObjectRef to IDxgiDeviceSubObject and wraps it
 * in IDxgiDeviceSubObjectProxy. That proxy forwards GetDevice and GetParent to InnerRef after its
 * own disposal check.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Dxgi.Proxies;

internal sealed class IDxgiDeviceSubObjectProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        return new IDxgiDeviceSubObjectProxy((IDxgiDeviceSubObject)objectRef, proxyOptions);
    }
}

internal sealed class IDxgiDeviceSubObjectProxy
    : ObjectRefProxy<IDxgiDeviceSubObject>
    , IDxgiDeviceSubObject
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiDeviceSubObjectProxy(IDxgiDeviceSubObject objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    /// <summary>
    /// The device comes back typed only as IObjectRef, exactly as the wrapped object returns it,
    /// and is not wrapped in a proxy here.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IObjectRef GetDevice()
    {
        VerifyNotDisposed();

        return InnerRef.GetDevice();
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
