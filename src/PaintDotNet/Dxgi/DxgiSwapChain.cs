/*
 * Wraps native DXGI swap chains in managed classes, with DxgiSwapChain1 extending DxgiSwapChain as
 * IDXGISwapChain1 extends IDXGISwapChain. Each property and method that reaches the native object
 * acquires a scoped self handle, calls through it, and turns failing HRESULTs into exceptions with
 * ThrowOnError. GetBuffer, Present and ResizeBuffers also keep a Systrace event open for the whole
 * call. Descriptions and the background colour move between native and managed types by
 * reinterpreting bits, so the managed types must match the native layouts. The static factories
 * query an IUnknown for the interface and wrap or proxy the result, returning null when the query
 * fails.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using PaintDotNet.Interop;
using PaintDotNet.Windows;
using PointerToolkit.Arithmetic;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using WindowsRuntimeComObjectExtensions = TerraFX.Interop.Windows.WindowsRuntimeComObjectExtensions;

namespace PaintDotNet.Dxgi;

[ComObjectRefImpl<IDXGISwapChain>]
internal unsafe partial class DxgiSwapChain
    : DxgiDeviceSubObject,
    IDxgiSwapChain
{
    internal DxgiSwapChain(IDXGISwapChain* pObject)
        : base((IDXGIDeviceSubObject*)pObject)
    {
    }

    public DxgiSwapChainDescription Description
    {
        get
        {
            using var scopedSelf = AcquireSelfHandle();
            DXGI_SWAP_CHAIN_DESC desc;
            scopedSelf.pDXGISwapChain->GetDesc(&desc).ThrowOnError();
            return Unsafe.BitCast<DXGI_SWAP_CHAIN_DESC, DxgiSwapChainDescription>(desc);
        }
    }

    /// <summary>
    /// Returns the back buffer at the given index as a managed reference of interfaceType. The
    /// native interface ID comes from that type, so a type with no known native ID is rejected
    /// before any native call is made.
    /// </summary>
    public IObjectRef GetBuffer(int buffer, Type interfaceType)
    {
        using var _ = Systrace.BeginEvent("DxgiSwapChain::GetBuffer");

        using var scopedSelf = AcquireSelfHandle();

        var maybeInterfaceId = NativeInterfaceUtil.TryGetNativeInterfaceID(interfaceType);
        if (!maybeInterfaceId.HasValue)
        {
            throw new InterfaceNotSupportedException(interfaceType);
        }

        var interfaceId = maybeInterfaceId.Value;
        using ComPtr<IUnknown> spSurface = default;
        // The index is cast to uint, so a negative value such as -1 reaches DXGI as 4294967295.
        // The buffer is requested directly as the looked-up interface, even though spSurface is
        // declared as IUnknown.
        scopedSelf.pDXGISwapChain->GetBuffer((uint)buffer, &interfaceId, (void**)spSurface.GetAddressOf()).ThrowOnError();
        return ComObjectRef.CreateRef(spSurface, interfaceType)
            .NotNull($"{nameof(ComObjectRef)}.{nameof(ComObjectRef.CreateRef)}({nameof(spSurface)}, {nameof(interfaceType)})");
    }

    public void Present(int syncInterval, DxgiPresent flags)
    {
        using var _ = Systrace.BeginEvent("DxgiSwapChain::Present");

        using var scopedSelf = AcquireSelfHandle();
        // syncInterval and flags pass through as raw unsigned values; in DXGI a sync interval of 0
        // presents at once, and 1 to 4 wait for that many vertical blanks.
        scopedSelf.pDXGISwapChain->Present((uint)syncInterval, (uint)flags).ThrowOnError();
    }

    public void ResizeBuffers(int bufferCount, int width, int height, DxgiFormat newFormat, DxgiSwapChainFlags swapChainFlags)
    {
        using var _ = Systrace.BeginEvent("DxgiSwapChain::ResizeBuffers");

        using var scopedSelf = AcquireSelfHandle();
        // Every int argument is cast to uint. In DXGI a bufferCount of 0 keeps the current count,
        // and a width or height of 0 takes that dimension from the target window's client area.
        scopedSelf.pDXGISwapChain->ResizeBuffers((uint)bufferCount, (uint)width, (uint)height, (DXGI_FORMAT)newFormat, (uint)swapChainFlags).ThrowOnError();
    }

    internal static DxgiSwapChain Create(IDXGISwapChain* pObject) => new(pObject);

    internal static DxgiSwapChain? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDXGISwapChain> spNative = default;

        var hr = pUnknown->QueryInterface(__uuidof<IDXGISwapChain>(), (void**)spNative.GetAddressOf());
        return hr.SUCCEEDED
             ? Create(spNative.Get())
             : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IDXGISwapChain* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DxgiSwapChainProxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDXGISwapChain> spNative = default;

        var hr = pUnknown->QueryInterface(__uuidof<IDXGISwapChain>(), (void**)spNative.GetAddressOf());
        return hr.SUCCEEDED
            ? CreateProxy(innerRef, spNative.Get(), proxyOptions)
            : null;
    }
}

[ComObjectRefImpl<IDXGISwapChain1>]
internal unsafe partial class DxgiSwapChain1
    : DxgiSwapChain,
    IDxgiSwapChain1
{
    internal DxgiSwapChain1(IDXGISwapChain1* pObject)
        : base((IDXGISwapChain*)pObject)
    {
    }

    public ColorRgba128Float BackgroundColor
    {
        get
        {
            using var scopedSelf = AcquireSelfHandle();
            DXGI_RGBA rgba;
            scopedSelf.pDXGISwapChain1->GetBackgroundColor(&rgba).ThrowOnError();
            return Unsafe.BitCast<DXGI_RGBA, ColorRgba128Float>(rgba);
        }

        set
        {
            using var scopedSelf = AcquireSelfHandle();
            // The setter passes the address of its own parameter as the native colour, so
            // ColorRgba128Float must share DXGI_RGBA's layout of four floats.
            var rgba = (DXGI_RGBA*)&value;
            scopedSelf.pDXGISwapChain1->SetBackgroundColor(rgba).ThrowOnError();
        }
    }

    public DxgiSwapChainDescription1 Description1
    {
        get
        {
            using var scopedSelf = AcquireSelfHandle();
            DXGI_SWAP_CHAIN_DESC1 desc;
            scopedSelf.pDXGISwapChain1->GetDesc1(&desc).ThrowOnError();
            return Unsafe.BitCast<DXGI_SWAP_CHAIN_DESC1, DxgiSwapChainDescription1>(desc);
        }
    }

    public nint Hwnd
    {
        get
        {
            using var scopedSelf = AcquireSelfHandle();
            HWND hwnd;
            HRESULT hr = scopedSelf.pDXGISwapChain1->GetHwnd(&hwnd);
            // DXGI returns DXGI_ERROR_INVALID_CALL when the swap chain was not created for a
            // window handle, for example one made for composition. That case yields 0 instead of
            // an exception; any other failure still throws.
            if (hr == DXGI.DXGI_ERROR_INVALID_CALL)
            {
                return 0;
            }
            else
            {
                hr.ThrowOnError();
                return (nint)hwnd;
            }
        }
    }

    internal static DxgiSwapChain1 Create(IDXGISwapChain1* pObject) => new(pObject);

    internal static DxgiSwapChain1? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDXGISwapChain1> spNative = default;

        var hr = pUnknown->QueryInterface(__uuidof<IDXGISwapChain1>(), (void**)spNative.GetAddressOf());
        return hr.SUCCEEDED
             ? Create(spNative.Get())
             : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IDXGISwapChain1* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DxgiSwapChain1Proxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDXGISwapChain1> spNative = default;

        var hr = pUnknown->QueryInterface(__uuidof<IDXGISwapChain1>(), (void**)spNative.GetAddressOf());
        return hr.SUCCEEDED
            ? CreateProxy(innerRef, spNative.Get(), proxyOptions)
            : null;
    }

    /// <summary>
    /// The interface method forwards to this class's Present1 overload, passing presentParameters
    /// on with in, so the interface call and a direct call share one path.
    /// </summary>
    void IDxgiSwapChain1.Present1(int syncInterval, DxgiPresent presentFlags, in DxgiPresentParameters presentParameters)
    {
        Present1(syncInterval, presentFlags, in presentParameters);
    }
}
