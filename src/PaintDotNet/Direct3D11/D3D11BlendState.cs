/*
 * Wraps a native Direct3D 11 blend-state COM pointer in a managed object and builds proxy wrappers
 * that tie it to another object reference. TryCreate and TryCreateProxy query an arbitrary
 * IUnknown for the blend-state interface and return null when the query fails, while Create and
 * CreateProxy take an already typed pointer. SelfHandle is the scoped way members reach the raw
 * pointer: it checks that the wrapper is not disposed and keeps the wrapper alive until the handle
 * is disposed.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct3D11.Proxies;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using System;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using WindowsPixelFormat = TerraFX.Interop.DirectX.DXGI_FORMAT;

namespace PaintDotNet.Direct3D11;

[ComObjectRefImpl<TerraFX.Interop.DirectX.ID3D11BlendState>]
internal class D3D11BlendState
    : D3D11DeviceChild
    , ID3D11BlendState
{
    public unsafe D3D11BlendState(TerraFX.Interop.DirectX.ID3D11BlendState* pObject)
        : base((TerraFX.Interop.DirectX.ID3D11DeviceChild*)pObject)
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static unsafe D3D11BlendState Create(TerraFX.Interop.DirectX.ID3D11BlendState* pObject) => new(pObject);

    internal static unsafe D3D11BlendState? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<TerraFX.Interop.DirectX.ID3D11BlendState> pD3D11BlendState = default;

        return pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11BlendState>(), (void**)pD3D11BlendState.GetAddressOf()).SUCCEEDED
            ? Create(pD3D11BlendState.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        TerraFX.Interop.DirectX.ID3D11BlendState* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new D3D11BlendStateProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<TerraFX.Interop.DirectX.ID3D11BlendState> pD3D11BlendState = default;

        return pUnknown->QueryInterface(__uuidof<TerraFX.Interop.DirectX.ID3D11BlendState>(), (void**)pD3D11BlendState.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, pD3D11BlendState.Get(), proxyOptions)
            : null;
    }

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly D3D11BlendState self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(D3D11BlendState self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        public unsafe TerraFX.Interop.DirectX.ID3D11BlendState* pD3D11BlendState
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (TerraFX.Interop.DirectX.ID3D11BlendState*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
