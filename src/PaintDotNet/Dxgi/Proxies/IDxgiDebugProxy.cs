/*
 * IDxgiDebugProxyFactory casts a general IObjectRef to IDxgiDebug and wraps it in IDxgiDebugProxy.
 * That proxy forwards ReportLiveObjects to InnerRef after its own disposal check.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Dxgi.Proxies;

internal sealed class IDxgiDebugProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        return new IDxgiDebugProxy((IDxgiDebug)objectRef, proxyOptions);
    }
}

internal sealed class IDxgiDebugProxy
    : ObjectRefProxy<IDxgiDebug>
    , IDxgiDebug
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiDebugProxy(IDxgiDebug objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ReportLiveObjects(Guid apiid, DxgiDebugReportLiveObjectsFlags flags)
    {
        VerifyNotDisposed();

        InnerRef.ReportLiveObjects(apiid, flags);
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();

        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
