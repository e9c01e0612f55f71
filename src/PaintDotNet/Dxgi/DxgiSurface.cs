/*
 * Wraps a native DXGI surface pointer, and its IDXGISurface1 and IDXGISurface2 forms, in a chain
 * of managed classes where each level derives from the one below. Each level offers four
 * factories. Create takes a pointer that already has that level's interface. TryCreate queries any
 * IUnknown for that interface and returns null when the query fails. CreateProxy and
 * TryCreateProxy do the same, but build a proxy around an existing object reference instead of a
 * plain wrapper. Only the base level reads native state: its Description property fetches the
 * native descriptor and reinterprets it as the managed struct.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using PointerToolkit.Arithmetic;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;
using WindowsRuntimeComObjectExtensions = TerraFX.Interop.Windows.WindowsRuntimeComObjectExtensions;

namespace PaintDotNet.Dxgi;

[ComObjectRefImpl<IDXGISurface>]
internal unsafe partial class DxgiSurface
    : DxgiDeviceSubObject,
    IDxgiSurface
{
    /// <summary>
    /// The surface pointer is handed down as its IDXGIDeviceSubObject base; IDXGISurface derives
    /// from that interface, so a plain pointer cast is enough and no QueryInterface is needed.
    /// </summary>
    internal DxgiSurface(IDXGISurface* pObject)
        : base((IDXGIDeviceSubObject*)pObject)
    {
    }

    public DxgiSurfaceDescription Description
    {
        get
        {
            // The self handle is disposed by using when the getter ends, including when GetDesc
            // throws.
            using var spSelf = this.AcquireSelfHandle();
            DXGI_SURFACE_DESC desc;
            spSelf.pDXGISurface->GetDesc(&desc).ThrowOnError();
            // BitCast copies the bits unchanged, so DxgiSurfaceDescription must keep the native
            // struct's size and field order; if the sizes differ, BitCast throws.
            return Unsafe.BitCast<DXGI_SURFACE_DESC, DxgiSurfaceDescription>(desc);
        }
    }

    internal static DxgiSurface Create(IDXGISurface* pObject) => new(pObject);

    internal static DxgiSurface? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDXGISurface> spNative = default;

        // A failed query is not treated as an error here: the HRESULT is tested instead of thrown,
        // and spNative releases the reference that the query added when the method exits.
        var hr = pUnknown->QueryInterface(__uuidof<IDXGISurface>(), (void**)spNative.GetAddressOf());
        return hr.SUCCEEDED
            ? Create(spNative.Get())
            : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IDXGISurface* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DxgiSurfaceProxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDXGISurface> spNative = default;

        // This is the same query as TryCreate, but the native pointer goes into a proxy paired
        // with innerRef and the options; the result is null when the object lacks IDXGISurface.
        var hr = pUnknown->QueryInterface(__uuidof<IDXGISurface>(), (void**)spNative.GetAddressOf());
        return hr.SUCCEEDED
            ? CreateProxy(innerRef, spNative.Get(), proxyOptions)
            : null;
    }
}

[ComObjectRefImpl<IDXGISurface1>]
internal unsafe partial class DxgiSurface1
    : DxgiSurface,
    IDxgiSurface1
{
    internal DxgiSurface1(IDXGISurface1* pObject)
        : base((IDXGISurface*)pObject)
    {
    }

    internal static DxgiSurface1 Create(IDXGISurface1* pObject) => new(pObject);

    internal static DxgiSurface1? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDXGISurface1> spNative = default;

        // Querying for IDXGISurface1 fails on objects that expose only IDXGISurface; that gives
        // null rather than falling back to a base-level wrapper.
        var hr = pUnknown->QueryInterface(__uuidof<IDXGISurface1>(), (void**)spNative.GetAddressOf());
        return hr.SUCCEEDED
             ? Create(spNative.Get())
             : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IDXGISurface1* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DxgiSurface1Proxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDXGISurface1> spNative = default;

        var hr = pUnknown->QueryInterface(__uuidof<IDXGISurface1>(), (void**)spNative.GetAddressOf());
        return hr.SUCCEEDED
            ? CreateProxy(innerRef, spNative.Get(), proxyOptions)
            : null;
    }
}

[ComObjectRefImpl<IDXGISurface2>]
internal unsafe partial class DxgiSurface2
    : DxgiSurface1,
    IDxgiSurface2
{
    internal DxgiSurface2(IDXGISurface2* pObject)
        : base((IDXGISurface1*)pObject)
    {
    }

    internal static DxgiSurface2 Create(IDXGISurface2* pObject) => new(pObject);

    internal static DxgiSurface2? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDXGISurface2> spNative = default;

        var hr = pUnknown->QueryInterface(__uuidof<IDXGISurface2>(), (void**)spNative.GetAddressOf());
        return hr.SUCCEEDED
             ? Create(spNative.Get())
             : null;
    }

    internal static IObjectRefProxy CreateProxy(IObjectRef innerRef, IDXGISurface2* pObject, ObjectRefProxyOptions proxyOptions)
    {
        return new Proxies.DxgiSurface2Proxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, IUnknown* pUnknown, ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDXGISurface2> spNative = default;

        var hr = pUnknown->QueryInterface(__uuidof<IDXGISurface2>(), (void**)spNative.GetAddressOf());
        return hr.SUCCEEDED
            ? CreateProxy(innerRef, spNative.Get(), proxyOptions)
            : null;
    }
}
