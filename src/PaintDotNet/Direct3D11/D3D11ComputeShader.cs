/*
 * Wraps a native Direct3D 11 compute shader COM pointer in a managed object that derives from
 * D3D11DeviceChild, and supplies factories that build either this wrapper or a proxy around it.
 * The Try variants query an arbitrary IUnknown for the compute shader interface and return null
 * when the query fails; on success they forward the obtained pointer to Create or CreateProxy.
 * SelfHandle is a stack-only guard: creating it checks that the wrapper is not disposed, it
 * exposes the raw pointer without adding a reference, and disposing it keeps the wrapper reachable
 * until the native work is finished.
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

[ComObjectRefImpl<TerraFX.Interop.DirectX.ID3D11ComputeShader>]
internal partial class D3D11ComputeShader
    : D3D11DeviceChild,
    PaintDotNet.Direct3D11.ID3D11ComputeShader
{
    public unsafe D3D11ComputeShader(TerraFX.Interop.DirectX.ID3D11ComputeShader* pObject)
        : base((TerraFX.Interop.DirectX.ID3D11DeviceChild*)(PID3D11ComputeShader)pObject)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new(this);
    }

    internal static unsafe D3D11ComputeShader Create(TerraFX.Interop.DirectX.ID3D11ComputeShader* pObject)
    {
        return new(pObject);
    }

    internal static unsafe D3D11ComputeShader? TryCreate(IUnknown* pUnknown)
    {
        // The ComPtr receives the reference that QueryInterface adds and releases it when the
        // method returns, whether or not the query succeeded.
        using var pObject = new ComPtr<TerraFX.Interop.DirectX.ID3D11ComputeShader>();
        HRESULT hr = pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11ComputeShader>(), (void**)pObject.GetAddressOf());
        // A failing HRESULT produces null rather than an exception, so callers can probe an
        // unknown object for this interface.
        return hr.SUCCEEDED ? Create(pObject.Get()) : null;
    }

    internal static unsafe  IObjectRefProxy CreateProxy(IObjectRef innerRef, TerraFX.Interop.DirectX.ID3D11ComputeShader* pObject,  ObjectRefProxyOptions proxyOptions)
    {
        return new D3D11ComputeShaderProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe  IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown,  ObjectRefProxyOptions proxyOptions)
    {
        using var pObject = new ComPtr<TerraFX.Interop.DirectX.ID3D11ComputeShader>();
        HRESULT hr = pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11ComputeShader>(), (void**)pObject.GetAddressOf());
        return hr.SUCCEEDED ? CreateProxy(innerRef, pObject.Get(), proxyOptions) : null;
    }

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly D3D11ComputeShader self;
        /// <summary>
        /// The pointer is borrowed without AddRef, so it is only usable while the handle and its
        /// wrapper are alive.
        /// </summary>
        public unsafe TerraFX.Interop.DirectX.ID3D11ComputeShader* pD3D11ComputeShader
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (TerraFX.Interop.DirectX.ID3D11ComputeShader*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D3D11ComputeShader self)
        {
            // Checking disposal here makes any use through the handle fail up front on a disposed
            // wrapper.
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
