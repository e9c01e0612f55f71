/*
 * Wraps an IDXGIFactory5 COM pointer as a managed object and adds one operation, which passes a
 * caller-supplied byte buffer straight to the native feature-support query. Each native call goes
 * through AcquireSelfHandle, which checks that the wrapper is not disposed and hands out the
 * pointer without an AddRef until the handle is disposed. Create wraps a pointer already known to
 * be IDXGIFactory5, while TryCreate and TryCreateProxy query an IUnknown first and return null
 * when the interface is absent. The explicit swap-chain members forward to the inherited public
 * methods.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

using DxgiFactory5Impl_SelfHandle = PaintDotNet.Dxgi.DxgiFactory5Impl.SelfHandle;

namespace PaintDotNet.Dxgi;

/// <summary>
/// Wraps an IDXGIFactory5 pointer and adds the raw feature-support query.
/// </summary>
[ComObjectRefImpl<IDXGIFactory5>]
internal unsafe class DxgiFactory5Impl
    : DxgiFactory4Impl,
      IDxgiFactory5
{
    public void CheckFeatureSupport(
        DxgiFeature feature,
        Span<byte> data)
    {
        // The handle's using scope covers the whole native call, so the wrapper stays reachable
        // while the borrowed pointer is in use.
        using var self = AcquireSelfHandle();

        // Pins the span for the length of the native call; for an empty span the pointer may be
        // null and a length of 0 is passed.
        fixed (byte* pData = &data.GetPinnableReference())
        {
            // The buffer length has to match the size of the structure for that feature, or the
            // call fails and ThrowOnError throws.
            self.pDXGIFactory5->CheckFeatureSupport(
                (DXGI_FEATURE)feature,
                pData,
                checked((uint)data.Length))
                .ThrowOnError();
        }
    }

    /// <summary>
    /// Hides DxgiFactory4Impl.AcquireSelfHandle so that methods declared here get the handle
    /// exposing pDXGIFactory5; inherited methods keep using their own level's handle.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    /// <summary>
    /// The cast to IDXGIFactory4* holds because IDXGIFactory5 extends IDXGIFactory4, so the same
    /// pointer is passed up the constructor chain.
    /// </summary>
    public DxgiFactory5Impl(IDXGIFactory5* pObject)
        : base((IDXGIFactory4*)pObject)
    {
    }

    /// <summary>
    /// Declared with new so that callers of this static get a DxgiFactory5Impl rather than the base
    /// type.
    /// </summary>
    internal new static DxgiFactory5Impl Create(IDXGIFactory5* pObject)
    {
        return new(pObject);
    }

    internal new static DxgiFactory5Impl? TryCreate(IUnknown* pUnknown)
    {
        using var spInterface = default(ComPtr<IDXGIFactory5>);
        // A failed QueryInterface, such as on an object that stops at IDXGIFactory4, gives null
        // instead of an exception; spInterface releases the queried reference when the method
        // returns.
        return pUnknown->QueryInterface(__uuidof<IDXGIFactory5>(), (void**)spInterface.GetAddressOf()).SUCCEEDED
            ? Create(spInterface.Get())
            : null;
    }

    internal new static IObjectRefProxy CreateProxy(
        IObjectRef? innerRef,
        IDXGIFactory5* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        // The proxy receives the outer reference, the pointer and the options unchanged.
        return new Proxies.DxgiFactory5ImplProxy(innerRef, pObject, proxyOptions);
    }

    internal new static IObjectRefProxy? TryCreateProxy(
        IObjectRef? innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using var spInterface = default(ComPtr<IDXGIFactory5>);
        // Same query-then-wrap pattern as TryCreate, producing a proxy instead of a wrapper.
        return pUnknown->QueryInterface(__uuidof<IDXGIFactory5>(), (void**)spInterface.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spInterface.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// Each explicit implementation forwards to the inherited method of the same name, so calls
    /// made through the interface run the same code as direct calls.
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
    /// Borrowed-pointer handle for the Factory5 level; no AddRef, and the wrapper is kept alive
    /// until Dispose.
    /// </summary>
    protected internal readonly ref struct SelfHandle
        : IDisposable
    {
#pragma warning disable IDE1006 // Naming Styles
        /// <summary>
        /// Read on every access without an AddRef; the value is only valid while the handle that
        /// produced it is undisposed.
        /// </summary>
        public IDXGIFactory5* pDXGIFactory5
#pragma warning restore IDE1006 // Naming Styles
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIFactory5*)self.DangerousGetNativeObjectNoAddRef();
        }

        private readonly DxgiFactory5Impl self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DxgiFactory5Impl self)
        {
            // Runs before any pointer is read, so use after disposal fails here rather than inside
            // native code.
            self.VerifyNotDisposed();
            this.self = self;
        }

        /// <summary>
        /// GC.KeepAlive keeps the wrapper reachable up to this point, covering every use of the
        /// borrowed pointer made before Dispose.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
