/*
 * Wraps a native IDXGIFactory1 on top of DxgiFactoryImpl, adding IsCurrent and adapter lookup
 * through EnumAdapters1. GetAdapter turns DXGI_ERROR_NOT_FOUND into null, so callers can loop over
 * indices until null, and throws on any other failure. Members reach the native pointer through a
 * SelfHandle that checks disposal first and keeps the wrapper alive until the handle is disposed.
 * The static factories return null when QueryInterface doesn't find IDXGIFactory1.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Dxgi;

using Windows = TerraFX.Interop.Windows.Windows;

[ComObjectRefImpl<IDXGIFactory1>]
internal class DxgiFactory1Impl
    : DxgiFactoryImpl, IDxgiFactory1
{
    public unsafe DxgiFactory1Impl(IDXGIFactory1* pObject)
        : base((IDXGIFactory*)pObject)
    {
    }

    public unsafe bool IsCurrent
    {
        get
        {
            using SelfHandle self = AcquireSelfHandle();
            // BOOL converts to bool on return; false means the system's adapter set has changed
            // since this factory was created.
            BOOL result = self.pDXGIFactory1->IsCurrent();
            return result;
        }
    }

    public unsafe IDxgiAdapter1? GetAdapter(int adapterIndex)
    {
        // Records the call as a named Systrace event that ends when the method returns.
        using var beginEvent = Systrace.BeginEvent("DxgiFactory1Impl::GetAdapter");
        using SelfHandle self = AcquireSelfHandle();

        using var pAdapter = new ComPtr<IDXGIAdapter1>();
        // The int index is cast to uint for the native call; pAdapter receives the adapter and
        // releases its reference when the method returns.
        HRESULT hr = self.pDXGIFactory1->EnumAdapters1((uint)adapterIndex, pAdapter.GetAddressOf());

        // DXGI_ERROR_NOT_FOUND: there is no adapter at this index
        if (hr.Value == DXGI.DXGI_ERROR_NOT_FOUND)
        {
            return null;
        }

        // Any other failing HRESULT is thrown here, so a null return only ever means the index is
        // past the last adapter.
        hr.ThrowOnError();

        return ComObjectRef.CreateRef<IDxgiAdapter1>(pAdapter);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    internal static unsafe DxgiFactory1Impl Create(IDXGIFactory1* pObject) => new(pObject);

    internal static unsafe DxgiFactory1Impl? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDXGIFactory1> pObject = default;
        return pUnknown->QueryInterface(Windows.__uuidof<IDXGIFactory1>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? Create(pObject.Get())
            : null;
    }

    internal static unsafe IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        IDXGIFactory1* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DxgiFactory1ImplProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDXGIFactory1> pObject = default;
        return pUnknown->QueryInterface(Windows.__uuidof<IDXGIFactory1>(), (void**)pObject.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// Explicit implementation that routes IDxgiFactory.CreateSwapChain to this class's
    /// CreateSwapChain overload.
    /// </summary>
    IDxgiSwapChain IDxgiFactory.CreateSwapChain(IObjectRef device, in DxgiSwapChainDescription description)
        => CreateSwapChain(device, in description);

    protected readonly ref struct SelfHandle
        : IDisposable
    {
        private readonly DxgiFactory1Impl self;

        /// <summary>
        /// The native pointer is read without adding a reference, so it is valid only while the
        /// handle keeps the wrapper alive.
        /// </summary>
        public unsafe IDXGIFactory1* pDXGIFactory1 => (IDXGIFactory1*)self.DangerousGetNativeObjectNoAddRef();

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DxgiFactory1Impl self)
        {
            self.VerifyNotDisposed();
            this.self = self;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose()
        {
            // Keeps the wrapper reachable until the handle's scope ends.
            GC.KeepAlive(self);
        }
    }
}
