/*
 * Wraps IDXGIFactory4 the same way the IDXGIFactory3 wrapper does, and adds lookup of the WARP
 * software adapter. GetWarpAdapter picks a path from a static switch on DxgiFactory7. The direct
 * path asks the native factory for its WARP adapter. The alternate path takes that adapter and, if
 * it is not flagged as software, scans the enumerated adapters for one that is flagged so or
 * described as llvmpipe. The static creators, swap-chain forwards and SelfHandle follow the base
 * pattern, but the handle exposes the IDXGIFactory4 pointer.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Interop;
using System.Runtime.CompilerServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

using DxgiFactory4Impl_SelfHandle = PaintDotNet.Dxgi.DxgiFactory4Impl.SelfHandle;

namespace PaintDotNet.Dxgi;

[ComObjectRefImpl<IDXGIFactory4>]
internal unsafe class DxgiFactory4Impl
    : DxgiFactory3Impl,
      IDxgiFactory4
{
    public IDxgiAdapter GetWarpAdapter()
    {
        // The switch is read on every call, so a change affects only later lookups.
        if (DxgiFactory7.UseAlternateWarpLookup)
        {
            return GetWarpAdapterAlternate();
        }
        else
        {
            return GetWarpAdapterImpl();
        }
    }

    private IDxgiAdapter GetWarpAdapterImpl()
    {
        using var d = Systrace.BeginEvent("DxgiFactory4Impl::GetWarpAdapterImpl");
        // Verifies the wrapper is not disposed and keeps it alive until EnumWarpAdapter returns.
        using var self = AcquireSelfHandle();

        using var spWarpAdapter = default(ComPtr<IDXGIAdapter>);
        // ThrowOnError turns a failing HRESULT into an exception, so a failed lookup never reaches
        // CreateRef with an empty pointer.
        self.pDXGIFactory4->EnumWarpAdapter(
            __uuidof<IDXGIAdapter>(),
            (void**)spWarpAdapter.GetAddressOf())
            .ThrowOnError();

        return ComObjectRef.CreateRef<IDxgiAdapter>(spWarpAdapter).NotNull();
    }

    private IDxgiAdapter4 GetWarpAdapterAlternate()
    {
        using var d = Systrace.BeginEvent("DxgiFactory4Impl::GetWarpAdapterAlternate");

        // This adapter is disposed on method exit; every return path builds a new reference
        // instead of returning it.
        using var spWarpAdapter = GetWarpAdapterImpl();
        // The IDxgiAdapter4 view is needed to read Description.Flags as DxgiAdapterFlags3.
        using var sp = spWarpAdapter.CastOrCreateRefUnsafe<IDxgiAdapter4>();
        // If the WARP adapter already reports Software, the scan is skipped and that adapter is
        // returned.
        if (!sp.Ref.Description.Flags.HasFlag(DxgiAdapterFlags3.Software))
        {
            // Adapters are checked in enumeration order and the first match wins; with a hardware
            // GPU first and a software renderer second, the second is returned.
            foreach (var spAdapter in this.EnumerateAdapters())
            {
                using var sp2 = spAdapter.CastOrCreateRefUnsafe<IDxgiAdapter4>();
                // The case-insensitive llvmpipe match also catches a software rasterizer whose
                // flags lack Software.
                if (sp2.Ref.Description.Flags.HasFlag(DxgiAdapterFlags3.Software)
                    || sp2.Ref.Description.Description.Contains("llvmpipe", StringComparison.OrdinalIgnoreCase))
                {
                    // A new reference is taken because sp2 is disposed when the loop body exits.
                    return sp2.CreateRef();
                }
                else
                {
                    // Each rejected adapter is released as soon as it fails the test.
                    spAdapter.Dispose();
                }
            }

            // didn't find it, just return what the first one was
        }

        // Reached when the WARP adapter reports Software or no enumerated adapter matched; either
        // way the WARP adapter is returned as IDxgiAdapter4.
        return spWarpAdapter.CreateRef<IDxgiAdapter4>();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected SelfHandle AcquireSelfHandle() => new(this);

    /// <summary>
    /// IDXGIFactory4 derives from IDXGIFactory3, so the upcast pointer addresses the same native
    /// object.
    /// </summary>
    public DxgiFactory4Impl(IDXGIFactory4* pObject)
        : base((IDXGIFactory3*)pObject)
    {
    }

    internal new static DxgiFactory4Impl Create(IDXGIFactory4* pObject)
    {
        return new(pObject);
    }

    internal new static DxgiFactory4Impl? TryCreate(IUnknown* pUnknown)
    {
        using var spInterface = default(ComPtr<IDXGIFactory4>);
        // The using releases the queried reference whichever branch is taken; an
        // IDXGIFactory3-only factory yields null.
        return pUnknown->QueryInterface(__uuidof<IDXGIFactory4>(), (void**)spInterface.GetAddressOf()).SUCCEEDED
            ? Create(spInterface.Get())
            : null;
    }

    internal new static IObjectRefProxy CreateProxy(
        IObjectRef? innerRef,
        IDXGIFactory4* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DxgiFactory4ImplProxy(innerRef, pObject, proxyOptions);
    }

    internal new static IObjectRefProxy? TryCreateProxy(
        IObjectRef? innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using var spInterface = default(ComPtr<IDXGIFactory4>);
        return pUnknown->QueryInterface(__uuidof<IDXGIFactory4>(), (void**)spInterface.GetAddressOf()).SUCCEEDED
            ? CreateProxy(innerRef, spInterface.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// The explicit members keep calls through the older factory interfaces on the class's own
    /// methods.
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

    protected internal readonly ref struct SelfHandle
        : IDisposable
    {
#pragma warning disable IDE1006 // Naming Styles
        /// <summary>
        /// No reference is added, so the pointer is valid only while the handle is alive.
        /// </summary>
        public IDXGIFactory4* pDXGIFactory4
#pragma warning restore IDE1006 // Naming Styles
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (IDXGIFactory4*)self.DangerousGetNativeObjectNoAddRef();
        }

        private readonly DxgiFactory4Impl self;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SelfHandle(DxgiFactory4Impl self)
        {
            // Throws before any pointer is handed out if the wrapper is already disposed.
            self.VerifyNotDisposed();
            this.self = self;
        }

        /// <summary>
        /// Keeps self reachable until here, so it cannot be collected while its pointer is in use.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Dispose() => GC.KeepAlive(self);
    }
}
