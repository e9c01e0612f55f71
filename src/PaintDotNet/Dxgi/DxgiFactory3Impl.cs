/*
 * Wraps a native IDXGIFactory3 pointer as a managed factory object by passing it up to the
 * IDXGIFactory2 wrapper it derives from. Static creators build the wrapper or a proxy from a typed
 * pointer, or first query an IUnknown and return null when it lacks IDXGIFactory3. Explicit
 * interface members send the swap-chain calls to the class's own methods. Native access goes
 * through SelfHandle, which checks for disposal and keeps the wrapper reachable.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

using DxgiFactory3Impl_SelfHandle = PaintDotNet.Dxgi.DxgiFactory3Impl.SelfHandle;

namespace PaintDotNet.Dxgi;

[ComObjectRefImpl<IDXGIFactory3>]
internal unsafe class DxgiFactory3Impl
    : DxgiFactory2Impl,
      IDxgiFactory3
{
    /// <summary>
    /// Meant for a using declaration, so the wrapper stays alive until the scope that uses its raw
    /// pointer ends.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    /// <summary>
    /// IDXGIFactory3 derives from IDXGIFactory2, so the upcast pointer addresses the same native
    /// object.
    /// </summary>
    public DxgiFactory3Impl(IDXGIFactory3* pObject)
        : base((IDXGIFactory2*)pObject)
    {
    }

    internal new static DxgiFactory3Impl Create(IDXGIFactory3* pObject)
    {
        return new(pObject);
    }

    internal new static DxgiFactory3Impl? TryCreate(IUnknown* pUnknown)
    {
        // The using releases the reference QueryInterface adds, on both the success and the null
        // branch.
        using var spInterface = default(ComPtr<IDXGIFactory3>);
        // A factory that only supports IDXGIFactory2 fails the query here and yields null instead
        // of an exception.
        return pUnknown->QueryInterface(__uuidof<IDXGIFactory3>(), (void**)spInterface.GetAddressOf()).SUCCEEDED
            ? Create(spInterface.Get())
            : null;
    }

    internal new static IObjectRefProxy CreateProxy(
        IObjectRef? innerRef,
        IDXGIFactory3* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DxgiFactory3ImplProxy(innerRef, pObject, proxyOptions);
    }

    internal new static IObjectRefProxy? TryCreateProxy(
        IObjectRef? innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using var spInterface = default(ComPtr<IDXGIFactory3>);
        return pUnknown->QueryInterface(__uuidof<IDXGIFactory3>(), (void**)spInterface.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spInterface.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// Maps the IDxgiFactory2 member onto the class method, so calls through the interface and
    /// through the class run the same code.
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
        return CreateSwapChainForHwnd(device, hwnd, in description, in fullscreenDescription, restrictToOutput);
    }

    IDxgiSwapChain IDxgiFactory.CreateSwapChain(
        IObjectRef? device,
        in DxgiSwapChainDescription description)
    {
        return CreateSwapChain(device, in description);
    }

    /// <summary>
    /// As a ref struct it cannot be stored on the heap, so it cannot outlive the method that
    /// acquired it.
    /// </summary>
    protected internal readonly ref struct SelfHandle
        : IDisposable
    {
#pragma warning disable IDE1006 // Naming Styles
        public IDXGIFactory3* pDXGIFactory3
#pragma warning restore IDE1006 // Naming Styles
        {
            // No reference is added, so the pointer is valid only while the handle is alive.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIFactory3*)self.DangerousGetNativeObjectNoAddRef();
        }

        private readonly DxgiFactory3Impl self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DxgiFactory3Impl self)
        {
            // Throws before any pointer is handed out if the wrapper is already disposed.
            self.VerifyNotDisposed();
            this.self = self;
        }

        /// <summary>
        /// GC.KeepAlive keeps self reachable up to here, so it cannot be collected while its
        /// pointer is still in use.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
