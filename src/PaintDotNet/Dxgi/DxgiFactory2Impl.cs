/*
 * Wraps a native IDXGIFactory2 on top of DxgiFactory1Impl and adds two ways to create swap chains:
 * for composition and for a window handle. Each method converts the managed device and the
 * optional output to native pointers, then pins the description structs so their addresses can be
 * passed as the native DXGI structs. It then calls the factory and wraps the new swap chain as an
 * IDxgiSwapChain1. Nested try/finally blocks release the device and output pointers on every path,
 * including when conversion or creation throws. The explicit interface methods forward to the
 * public ones.
 */
using CommunityToolkit.HighPerformance;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

using Windows = TerraFX.Interop.Windows.Windows;

[ComObjectRefImpl<IDXGIFactory2>]
internal class DxgiFactory2Impl
    : DxgiFactory1Impl, IDxgiFactory2
{
    public unsafe DxgiFactory2Impl(IDXGIFactory2* pObject)
        : base((IDXGIFactory1*)pObject)
    {
    }

    public unsafe IDxgiSwapChain1 CreateSwapChainForComposition(
        IObjectRef device,
        in DxgiSwapChainDescription1 description,
        IDxgiOutput? restrictToOutput = null)
    {
        using var beginEvent = Systrace.BeginEvent("DxgiFactory2Impl::CreateSwapChainForComposition");
        using SelfHandle self = AcquireSelfHandle();

        // Default-initialized outside the try so the finally can dispose it even when GetIUnknown
        // throws before filling it.
        ComPtr<IUnknown> pDevice = default;
        try
        {
            // GetIUnknown fills pDevice from the managed device, and the outer finally releases
            // it; a failing HRESULT is thrown before the output is touched.
            ComObject.GetIUnknown(device, &pDevice).ThrowOnError();

            // Declared before its own try for the same reason as pDevice: the inner finally must
            // be able to dispose it on every path.
            ComPtr<IDXGIOutput> pRestrictToOutput = default;
            try
            {
                // The optional output goes through the same conversion; whatever it yields is
                // passed to DXGI and then released by the inner finally.
                ComObject.GetIUnknown(restrictToOutput, &pRestrictToOutput).ThrowOnError();

                using var pSwapChain = new ComPtr<IDXGISwapChain1>();
                // fixed pins the caller's in-struct so its address stays valid during the call;
                // the cast to DXGI_SWAP_CHAIN_DESC1* depends on both structs having the same
                // layout.
                fixed (DxgiSwapChainDescription1* pDescription = &description)
                {
                    self.pDXGIFactory2
                        ->CreateSwapChainForComposition(
                            pDevice,
                            (DXGI_SWAP_CHAIN_DESC1*)pDescription,
                            pRestrictToOutput,
                            pSwapChain.GetAddressOf())
                        .ThrowOnError();
                }

                // pSwapChain drops its reference on scope exit, after CreateRef has built the
                // wrapper that is returned.
                return ComObjectRef.CreateRef<IDxgiSwapChain1>(pSwapChain).NotNull();
            }
            finally
            {
                // Runs after the return value is computed or after an exception, so the output
                // pointer is released in either case.
                pRestrictToOutput.Dispose();
            }
        }
        finally
        {
            // Releases the device pointer last, after the inner finally has released the output.
            pDevice.Dispose();
        }
    }

    public unsafe IDxgiSwapChain1 CreateSwapChainForHwnd(
        IObjectRef device,
        IntPtr hwnd,
        in DxgiSwapChainDescription1 description,
        in DxgiSwapChainFullscreenDescription? fullscreenDescription,
        IDxgiOutput? restrictToOutput)
    {
        using var beginEvent = Systrace.BeginEvent("DxgiFactory2Impl::CreateSwapChainForHwnd");
        using SelfHandle self = AcquireSelfHandle();

        ComPtr<IUnknown> pDevice = default;
        try
        {
            ComObject.GetIUnknown(device, &pDevice).ThrowOnError();

            ComPtr<IDXGIOutput> pRestrictToOutput = default;
            try
            {
                ComObject.GetIUnknown(restrictToOutput, &pRestrictToOutput).ThrowOnError();

                using var pSwapChain = new ComPtr<IDXGISwapChain1>();
                fixed (DxgiSwapChainDescription1* pDescription = &description)
                fixed (DxgiSwapChainFullscreenDescription* pFullscreenDescription = &Unsafe.AsRef(in fullscreenDescription).DangerousGetValueOrNullReference())
                {
                    // The IntPtr is passed straight through as HWND, with the same pinned
                    // descriptions and optional output as the composition path.
                    self.pDXGIFactory2->CreateSwapChainForHwnd(
                        pDevice,
                        (HWND)hwnd,
                        (DXGI_SWAP_CHAIN_DESC1*)pDescription,
                        (DXGI_SWAP_CHAIN_FULLSCREEN_DESC*)pFullscreenDescription,
                        pRestrictToOutput,
                        pSwapChain.GetAddressOf())
                        .ThrowOnError();
                }

                return ComObjectRef.CreateRef<IDxgiSwapChain1>(pSwapChain).NotNull();
            }
            finally
            {
                pRestrictToOutput.Dispose();
            }
        }
        finally
        {
            pDevice.Dispose();
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static unsafe DxgiFactory2Impl Create(IDXGIFactory2* pObject) => new(pObject);

    internal static unsafe DxgiFactory2Impl? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDXGIFactory2> pObject = default;
        return pUnknown->QueryInterface(Windows.__uuidof<IDXGIFactory2>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? Create(pObject.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        IDXGIFactory2* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DxgiFactory2ImplProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDXGIFactory2> pObject = default;
        return pUnknown->QueryInterface(Windows.__uuidof<IDXGIFactory2>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// Explicit interface implementations forward to the public methods, so calls through the
    /// interface and through the class run the same code.
    /// </summary>
    IDxgiSwapChain1 IDxgiFactory2.CreateSwapChainForComposition(
        IObjectRef device,
        in DxgiSwapChainDescription1 description,
        IDxgiOutput? restrictToOutput)
    {
        return CreateSwapChainForComposition(device, in description, restrictToOutput);
    }

    IDxgiSwapChain1 IDxgiFactory2.CreateSwapChainForHwnd(
        IObjectRef device,
        IntPtr hwnd,
        in DxgiSwapChainDescription1 description,
        in DxgiSwapChainFullscreenDescription? fullscreenDescription,
        IDxgiOutput? restrictToOutput)
    {
        return CreateSwapChainForHwnd(device, hwnd, in description, in fullscreenDescription, restrictToOutput);
    }

    /// <summary>
    /// Routes IDxgiFactory.CreateSwapChain to the class's CreateSwapChain overload, as
    /// DxgiFactory1Impl does.
    /// </summary>
    IDxgiSwapChain IDxgiFactory.CreateSwapChain(IObjectRef device, in DxgiSwapChainDescription description)
        => CreateSwapChain(device, in description);

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly DxgiFactory2Impl self;

        /// <summary>
        /// Read without adding a reference; valid only while this handle is in scope.
        /// </summary>
        public unsafe IDXGIFactory2* pDXGIFactory2 => (IDXGIFactory2*)self.DangerousGetNativeObjectNoAddRef();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DxgiFactory2Impl self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper alive until here, so its native pointer isn't released while still
            // in use.
            GC.KeepAlive(self);
        }
    }
}
