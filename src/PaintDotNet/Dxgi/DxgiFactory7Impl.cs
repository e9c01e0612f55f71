/*
 * Wraps a native IDXGIFactory7 pointer as a managed object, inheriting the factory 6 wrapper and
 * adding creation helpers for this interface. TryCreate and TryCreateProxy query an IUnknown for
 * IDXGIFactory7 and return null when the object does not support it. Create and CreateProxy wrap a
 * pointer that already is that interface. The explicit interface methods at the end route
 * swap-chain calls made through the older factory interfaces to the inherited public methods.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi.Proxies;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Dxgi;

[ComObjectRefImpl<IDXGIFactory7>]
internal class DxgiFactory7Impl
    : DxgiFactory6Impl,
      IDxgiFactory7
{
    public unsafe DxgiFactory7Impl(IDXGIFactory7* pObject)
        : base((IDXGIFactory6*)pObject)
    {
    }

    /// <summary>
    /// Scoped access to the native pointer. Construction throws if the wrapper is disposed, and
    /// Dispose calls GC.KeepAlive so the wrapper stays reachable until the handle ends. Use it in a
    /// using statement around every native call.
    /// </summary>
    protected readonly ref struct SelfHandle : IDisposable
    {
        private readonly DxgiFactory7Impl self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DxgiFactory7Impl self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        /// <summary>
        /// A borrowed pointer with no AddRef, valid only while the handle is in scope.
        /// </summary>
        public unsafe IDXGIFactory7* pDXGIFactory7
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIFactory7*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            GC.KeepAlive(self);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    internal static unsafe DxgiFactory7Impl? TryCreate(IUnknown* pUnknown)
    {
        // QueryInterface adds a reference that this ComPtr releases on scope exit, after Create
        // has already wrapped the pointer.
        using var pDXGIFactory7 = default(ComPtr<IDXGIFactory7>);
        return pUnknown->QueryInterface(__uuidof<IDXGIFactory7>(), (void**)pDXGIFactory7.GetAddressOf()).SUCCEEDED
            ? Create(pDXGIFactory7.Get())
            : null;
    }

    internal static unsafe DxgiFactory7Impl Create(IDXGIFactory7* pObject)
    {
        return new DxgiFactory7Impl(pObject);
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IDXGIFactory7* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new DxgiFactory7ImplProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using var pDXGIFactory7 = default(ComPtr<IDXGIFactory7>);
        return pUnknown->QueryInterface(__uuidof<IDXGIFactory7>(), (void**)pDXGIFactory7.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, pDXGIFactory7.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// Calls through IDxgiFactory2 or IDxgiFactory land on the same inherited implementations as
    /// direct calls, so there is one code path per operation.
    /// </summary>
    IDxgiSwapChain1 IDxgiFactory2.CreateSwapChainForComposition(IObjectRef device, in DxgiSwapChainDescription1 description, IDxgiOutput? restrictToOutput)
    {
        return CreateSwapChainForComposition(device, in description, restrictToOutput);
    }

    IDxgiSwapChain1 IDxgiFactory2.CreateSwapChainForHwnd(IObjectRef device, nint hwnd, in DxgiSwapChainDescription1 description, in DxgiSwapChainFullscreenDescription? fullscreenDescription, IDxgiOutput? restrictToOutput)
    {
        return CreateSwapChainForHwnd(device, hwnd, description, fullscreenDescription, restrictToOutput);
    }

    IDxgiSwapChain IDxgiFactory.CreateSwapChain(IObjectRef device, in DxgiSwapChainDescription description)
    {
        return CreateSwapChain(device, description);
    }
}
