/*
 * Wraps an IDXGIFactory6 COM pointer and adds index-based lookup of adapters ordered by a GPU
 * preference. The lookup turns the end-of-list HRESULT into null, so a caller can step through
 * indexes 0, 1, 2 and so on until null comes back. Native calls go through AcquireSelfHandle,
 * which checks disposal and lends the pointer without an AddRef. The remaining statics build
 * wrappers or proxies, with the Try forms returning null when the object does not support
 * IDXGIFactory6.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

using DxgiFactory6Impl_SelfHandle = PaintDotNet.Dxgi.DxgiFactory6Impl.SelfHandle;

namespace PaintDotNet.Dxgi;

/// <summary>
/// Wraps an IDXGIFactory6 pointer and adds enumeration of adapters by GPU preference.
/// </summary>
[ComObjectRefImpl<IDXGIFactory6>]
internal unsafe class DxgiFactory6Impl
    : DxgiFactory5Impl,
      IDxgiFactory6
{
    /// <summary>
    /// Returns null when index is past the last adapter; any other failure throws.
    /// </summary>
    public IDxgiAdapter? GetAdapterByGpuPreference(int index, DxgiGpuPreference gpuPreference)
    {
        // The trace event closes when the method returns, so it spans the native call and the
        // wrapping.
        using var d = Systrace.BeginEvent("DxgiFactory6Impl::GetAdapterByGpuPreference");

        using var self = AcquireSelfHandle();

        // spAdapter releases its reference on return; the returned wrapper is built from it before
        // that happens.
        using var spAdapter = default(ComPtr<IDXGIAdapter>);
        // A negative index becomes a very large uint here, which leads to the not-found result and
        // so to null.
        var hr = self.pDXGIFactory6->EnumAdapterByGpuPreference(
            (uint)index,
            (DXGI_GPU_PREFERENCE)gpuPreference,
            __uuidof<IDXGIAdapter>(),
            (void**)spAdapter.GetAddressOf());

        // DXGI_ERROR_NOT_FOUND marks the end of the list, so it is checked before ThrowOnError,
        // which would otherwise treat it as an error.
        if (hr == DXGI.DXGI_ERROR_NOT_FOUND)
        {
            // For example, with two adapters, indexes 0 and 1 return wrappers and index 2 returns
            // null.
            return null;
        }

        // Any failure other than not-found throws, so a non-null result always wraps a valid
        // adapter.
        hr.ThrowOnError();

        return ComObjectRef.CreateRef<IDxgiAdapter>(spAdapter);
    }

    /// <summary>
    /// Hides the Factory5 version so that code here gets the handle exposing pDXGIFactory6.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    /// <summary>
    /// IDXGIFactory6 extends IDXGIFactory5, so the pointer is passed up the chain as that type.
    /// </summary>
    public DxgiFactory6Impl(IDXGIFactory6* pObject)
        : base((IDXGIFactory5*)pObject)
    {
    }

    /// <summary>
    /// Declared with new so that callers of this static get the DxgiFactory6Impl type.
    /// </summary>
    internal new static DxgiFactory6Impl Create(IDXGIFactory6* pObject)
    {
        return new(pObject);
    }

    internal new static DxgiFactory6Impl? TryCreate(IUnknown* pUnknown)
    {
        using var spInterface = default(ComPtr<IDXGIFactory6>);
        // Returns null instead of throwing when the object lacks IDXGIFactory6.
        return pUnknown->QueryInterface(__uuidof<IDXGIFactory6>(), (void**)spInterface.GetAddressOf()).SUCCEEDED
            ? Create(spInterface.Get())
            : null;
    }

    internal new static IObjectRefProxy CreateProxy(
        IObjectRef? innerRef,
        IDXGIFactory6* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        // The proxy receives the outer reference, the pointer and the options unchanged.
        return new Proxies.DxgiFactory6ImplProxy(innerRef, pObject, proxyOptions);
    }

    internal new static IObjectRefProxy? TryCreateProxy(
        IObjectRef? innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using var spInterface = default(ComPtr<IDXGIFactory6>);
        // Same query-then-wrap pattern as TryCreate, producing a proxy instead.
        return pUnknown->QueryInterface(__uuidof<IDXGIFactory6>(), (void**)spInterface.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spInterface.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// Forwards to the inherited implementation, so interface calls and direct calls share one code
    /// path.
    /// </summary>
    IDxgiSwapChain1 IDxgiFactory2.CreateSwapChainForComposition(
        IObjectRef? device,
        in DxgiSwapChainDescription1 description,
        IDxgiOutput? restrictToOutput)
    {
        return CreateSwapChainForComposition(device, in description, restrictToOutput);
    }

    IDxgiSwapChain1 IDxgiFactory2.CreateSwapChainForHwnd(
        IObjectRef? device,
        nint hwnd,
        in DxgiSwapChainDescription1 description,
        in DxgiSwapChainFullscreenDescription? fullscreenDescription,
        IDxgiOutput? restrictToOutput)
    {
        return CreateSwapChainForHwnd(
            device,
            hwnd,
            in description,
            in fullscreenDescription,
            restrictToOutput);
    }

    IDxgiSwapChain IDxgiFactory.CreateSwapChain(
        IObjectRef? device,
        in DxgiSwapChainDescription description)
    {
        return CreateSwapChain(device, in description);
    }

    /// <summary>
    /// Borrowed-pointer handle for the Factory6 level; no AddRef, and the wrapper is kept alive
    /// until Dispose.
    /// </summary>
    protected internal readonly ref struct SelfHandle
        : IDisposable
    {
#pragma warning disable IDE1006 // Naming Styles
        /// <summary>
        /// Read on every access without an AddRef and valid only until the handle is disposed.
        /// </summary>
        public IDXGIFactory6* pDXGIFactory6
#pragma warning restore IDE1006 // Naming Styles
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIFactory6*)self.DangerousGetNativeObjectNoAddRef();
        }

        private readonly DxgiFactory6Impl self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DxgiFactory6Impl self)
        {
            // Checks disposal before the pointer can be read through this handle.
            self.VerifyNotDisposed();
            this.self = self;
        }

        /// <summary>
        /// Keeps the wrapper reachable until the handle ends its scope.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
