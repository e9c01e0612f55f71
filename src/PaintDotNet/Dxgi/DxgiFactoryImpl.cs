/*
 * Wraps a native IDXGIFactory on top of DxgiObject and exposes its window-association and
 * swap-chain calls with managed types. Each method first takes a SelfHandle, which throws on a
 * disposed wrapper and keeps it alive during the call. It then calls the native method and turns a
 * failing HRESULT into an exception. TryCreate and TryCreateProxy query an IUnknown for
 * IDXGIFactory and return null when it is unsupported; Create and CreateProxy wrap a pointer that
 * already is one.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Dxgi;
using PaintDotNet.Dxgi.Proxies;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Dxgi;

[ComObjectRefImpl<IDXGIFactory>]
internal class DxgiFactoryImpl : DxgiObject,
    IDxgiFactory
{
    internal unsafe DxgiFactoryImpl(IDXGIFactory* pObject)
        : base((IDXGIObject*)pObject)
    {
    }

    protected readonly ref struct SelfHandle : IDisposable
    {
        private readonly DxgiFactoryImpl self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DxgiFactoryImpl self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        /// <summary>
        /// A borrowed pointer with no AddRef; do not keep it past the handle's lifetime.
        /// </summary>
        public unsafe IDXGIFactory* pDXGIFactory
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIFactory*)self.DangerousGetNativeObjectNoAddRef();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            GC.KeepAlive(self);
        }
    }

    public unsafe void MakeWindowAssociation(nint windowHandle, DxgiMakeWindowAssociationFlags flags)
    {
        using var self = AcquireSelfHandle();
        // The flags enum is passed as its raw unsigned value, and a failing HRESULT is thrown.
        self.pDXGIFactory->MakeWindowAssociation((HWND)windowHandle, (uint)flags).ThrowOnError();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle()
    {
        return new SelfHandle(this);
    }

    public unsafe IDxgiSwapChain CreateSwapChain(IObjectRef device, in DxgiSwapChainDescription description)
    {
        using var self = AcquireSelfHandle();

        using var spUnknown = new ComPtr<IUnknown>();
        // DXGI takes the device as an IUnknown, so the managed device reference is converted
        // first; a failure throws before any swap chain is attempted.
        HRESULTExtensions.ThrowOnError(ComObject.GetIUnknown(device, spUnknown.GetAddressOf()));

        using var spSwapChain = new ComPtr<IDXGISwapChain>();
        // The caller's description is pinned and its address reinterpreted as
        // DXGI_SWAP_CHAIN_DESC, which requires the managed struct to have the same layout.
        fixed (DxgiSwapChainDescription* pDescription1 = &description)
        {
            self.pDXGIFactory->CreateSwapChain(
                spUnknown.Get(),
                (DXGI_SWAP_CHAIN_DESC*)pDescription1,
                spSwapChain.GetAddressOf())
            .ThrowOnError();
        }

        // Wraps the new swap chain as IDxgiSwapChain before the local ComPtr releases its own
        // reference at scope exit.
        return ComObjectRef.CreateRef<IDxgiSwapChain>(spSwapChain).NotNull();
    }

    internal static unsafe DxgiFactoryImpl? TryCreate(IUnknown* pUnknown)
    {
        using var pDXGIFactory = default(ComPtr<IDXGIFactory>);
        return pUnknown->QueryInterface(__uuidof<IDXGIFactory>(), (void**)pDXGIFactory.GetAddressOf()).SUCCEEDED
            ? Create(pDXGIFactory.Get())
            : null;
    }

    internal static unsafe DxgiFactoryImpl Create(IDXGIFactory* pObject)
    {
        return new DxgiFactoryImpl(pObject);
    }

    internal static unsafe IObjectRefProxy CreateProxy(IObjectRef innerRef, IDXGIFactory* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new DxgiFactoryImplProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using var pDXGIFactory = default(ComPtr<IDXGIFactory>);
        return pUnknown->QueryInterface(__uuidof<IDXGIFactory>(), (void**)pDXGIFactory.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, pDXGIFactory.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// Routes calls made through the IDxgiFactory interface to the public method above.
    /// </summary>
    IDxgiSwapChain IDxgiFactory.CreateSwapChain(IObjectRef device, in DxgiSwapChainDescription description)
    {
        return CreateSwapChain(device, description);
    }
}
