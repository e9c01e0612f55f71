/*
 * Wraps a native Direct3D 11 debug interface in a managed object derived directly from
 * ComObjectRef rather than from the device child base. Its one operation asks the debug layer to
 * report objects still alive on the device. The pattern is the same as the other wrappers:
 * factories build the wrapper or a proxy, the Try forms return null when QueryInterface fails, and
 * a scoped SelfHandle supplies the raw pointer and keeps the wrapper reachable for the duration of
 * the call.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct3D11.Proxies;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct3D11;

[ComObjectRefImpl<TerraFX.Interop.DirectX.ID3D11Debug>]
internal partial class D3D11Debug
    : ComObjectRef,
    PaintDotNet.Direct3D11.ID3D11Debug
{
    public unsafe D3D11Debug(TerraFX.Interop.DirectX.ID3D11Debug* pObject)
        : base((IUnknown*)(PID3D11Debug)pObject)
    {
    }

    /// <summary>
    /// The handle is acquired before the native call and disposed after it, so a disposed wrapper
    /// throws here, and a live one stays reachable until the report returns.
    /// </summary>
    public unsafe void ReportLiveDeviceObjects(D3D11RldoFlags flags)
    {
        using SelfHandle selfHandle = AcquireSelfHandle();
        // The managed flags enum is cast straight to D3D11_RLDO_FLAGS, so its numeric values must
        // match the native flags bit for bit; a failure HRESULT is turned into an exception by
        // ThrowOnError.
        selfHandle.pD3D11Debug->ReportLiveDeviceObjects((D3D11_RLDO_FLAGS)flags)
            .ThrowOnError();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new(this);
    }

    internal static unsafe D3D11Debug Create(TerraFX.Interop.DirectX.ID3D11Debug* pObject)
    {
        return new(pObject);
    }

    internal static unsafe D3D11Debug? TryCreate(IUnknown* pUnknown)
    {
        // Disposing the ComPtr drops the reference gained from the query on every path out of the
        // method.
        using var pObject = new ComPtr<TerraFX.Interop.DirectX.ID3D11Debug>();
        HRESULT hr = pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11Debug>(), (void**)pObject.GetAddressOf());
        return hr.SUCCEEDED ? Create(pObject.Get()) : null;
    }

    internal static unsafe  IObjectRefProxy CreateProxy(IObjectRef innerRef, TerraFX.Interop.DirectX.ID3D11Debug* pObject,  ObjectRefProxyOptions proxyOptions)
    {
        return new D3D11DebugProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe  IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown,  ObjectRefProxyOptions proxyOptions)
    {
        // The innerRef is passed through unchanged to the proxy, and the proxy options decide how
        // it behaves.
        using var pObject = new ComPtr<TerraFX.Interop.DirectX.ID3D11Debug>();
        HRESULT hr = pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11Debug>(), (void**)pObject.GetAddressOf());
        return hr.SUCCEEDED ? CreateProxy(innerRef, pObject.Get(), proxyOptions) : null;
    }

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly D3D11Debug self;
        /// <summary>
        /// Borrowed pointer with no AddRef; do not store it beyond the handle's scope.
        /// </summary>
        public unsafe TerraFX.Interop.DirectX.ID3D11Debug* pD3D11Debug
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (TerraFX.Interop.DirectX.ID3D11Debug*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D3D11Debug self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
