/*
 * Wraps a native Direct3D 11 depth-stencil state COM pointer in a managed D3D11DeviceChild
 * subclass and exposes no operations of its own beyond construction. Create wraps a pointer that
 * is already typed correctly, and TryCreate first queries an IUnknown and yields null when the
 * interface is absent. CreateProxy and TryCreateProxy follow the same split but return a
 * D3D11DepthStencilStateProxy bound to an inner reference and options. Any method that uses the
 * native pointer is meant to go through AcquireSelfHandle in a using scope, which rejects disposed
 * wrappers and keeps the wrapper alive until the scope ends.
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

[ComObjectRefImpl<TerraFX.Interop.DirectX.ID3D11DepthStencilState>]
internal partial class D3D11DepthStencilState
    : D3D11DeviceChild,
    PaintDotNet.Direct3D11.ID3D11DepthStencilState
{
    /// <summary>
    /// The pointer is converted to the device child interface pointer before it is handed to the
    /// base class, which stores it.
    /// </summary>
    public unsafe D3D11DepthStencilState(TerraFX.Interop.DirectX.ID3D11DepthStencilState* pObject)
        : base((TerraFX.Interop.DirectX.ID3D11DeviceChild*)(PID3D11DepthStencilState)pObject)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new(this);
    }

    internal static unsafe D3D11DepthStencilState Create(TerraFX.Interop.DirectX.ID3D11DepthStencilState* pObject)
    {
        return new(pObject);
    }

    internal static unsafe D3D11DepthStencilState? TryCreate(IUnknown* pUnknown)
    {
        // Scoped ComPtr: the query's added reference is released at method exit, on success as
        // well as on failure.
        using var pObject = new ComPtr<TerraFX.Interop.DirectX.ID3D11DepthStencilState>();
        HRESULT hr = pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11DepthStencilState>(), (void**)pObject.GetAddressOf());
        // A failed query yields null instead of throwing.
        return hr.SUCCEEDED ? Create(pObject.Get()) : null;
    }

    internal static unsafe  IObjectRefProxy CreateProxy(IObjectRef innerRef, TerraFX.Interop.DirectX.ID3D11DepthStencilState* pObject,  ObjectRefProxyOptions proxyOptions)
    {
        return new D3D11DepthStencilStateProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe  IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown,  ObjectRefProxyOptions proxyOptions)
    {
        using var pObject = new ComPtr<TerraFX.Interop.DirectX.ID3D11DepthStencilState>();
        // Same query as TryCreate, but success builds a proxy around the inner reference instead
        // of a plain wrapper.
        HRESULT hr = pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11DepthStencilState>(), (void**)pObject.GetAddressOf());
        return hr.SUCCEEDED ? CreateProxy(innerRef, pObject.Get(), proxyOptions) : null;
    }

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly D3D11DepthStencilState self;
        public unsafe TerraFX.Interop.DirectX.ID3D11DepthStencilState* pD3D11DepthStencilState
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (TerraFX.Interop.DirectX.ID3D11DepthStencilState*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D3D11DepthStencilState self)
        {
            // A disposed wrapper throws when the handle is created, before any pointer is read.
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
