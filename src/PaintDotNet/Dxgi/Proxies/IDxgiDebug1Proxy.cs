/*
 * IDxgiDebug1ProxyFactory casts a general IObjectRef to IDxgiDebug1 and wraps it in
 * IDxgiDebug1Proxy. The proxy forwards the leak-tracking query, the enable and disable calls and
 * live-object reports to InnerRef after its own disposal check. No state is cached in the proxy,
 * so each read of the tracking flag comes from the wrapped object at that moment.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Dxgi.Proxies;

internal sealed class IDxgiDebug1ProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        // A non-null object that does not implement IDxgiDebug1 throws InvalidCastException at
        // this cast.
        return new IDxgiDebug1Proxy((IDxgiDebug1)objectRef, proxyOptions);
    }
}

internal sealed class IDxgiDebug1Proxy
    : ObjectRefProxy<IDxgiDebug1>
    , IDxgiDebug1
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDxgiDebug1Proxy(IDxgiDebug1 objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    public bool IsLeakTrackingEnabledForThread
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();

            return InnerRef.IsLeakTrackingEnabledForThread;
        }
    }

    /// <summary>
    /// Both toggles forward without recording anything in the proxy, so the wrapped object alone
    /// decides what a sequence of enable and disable calls means.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void DisableLeakTrackingForThread()
    {
        VerifyNotDisposed();

        InnerRef.DisableLeakTrackingForThread();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void EnableLeakTrackingForThread()
    {
        VerifyNotDisposed();

        InnerRef.EnableLeakTrackingForThread();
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
