/*
 * Wraps a debug-layer object so that each call first runs the proxy's disposal check and then goes
 * to the wrapped object, with ReportLiveDeviceObjects flags passed through unchanged.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct3D11.Proxies;
internal sealed class ID3D11DebugProxy
    : ObjectRefProxy<ID3D11Debug>, ID3D11Debug
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ID3D11DebugProxy(ID3D11Debug objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped object itself after the base constructor has run, so a disposed
        // object is caught when the proxy is built.
        IsDisposedExtensions.VerifyNotDisposed(objectRef);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ReportLiveDeviceObjects(D3D11RldoFlags flags)
    {
        VerifyNotDisposed();

        InnerRef.ReportLiveDeviceObjects(flags);
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();

        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
