/*
 * Provides the creation paths for D2D1ResourceTexture. Create and CreateProxy wrap a pointer
 * already typed as ID2D1ResourceTexture. TryCreate and TryCreateProxy query an IUnknown for that
 * interface first and return null when it isn't supported.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

internal unsafe partial class D2D1ResourceTexture
{
    internal static D2D1ResourceTexture Create(
        ID2D1ResourceTexture* pObject)
    {
        return new(pObject);
    }

    internal static D2D1ResourceTexture? TryCreate(
        IUnknown* pUnknown)
    {
        using ComPtr<ID2D1ResourceTexture> pObject = default;

        // A failed query returns null rather than throwing; either way the using ComPtr releases
        // the queried reference on return.
        HRESULT hr = pUnknown->QueryInterface(__uuidof<ID2D1ResourceTexture>(), (void**)pObject.GetAddressOf());
        return hr.SUCCEEDED
            ? Create(pObject.Get())
            : null;
    }

    internal static IObjectRefProxy CreateProxy(
        ComponentModel.IObjectRef innerRef,
        ID2D1ResourceTexture* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new D2D1ResourceTextureProxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(
        ComponentModel.IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<ID2D1ResourceTexture> pObject = default;

        // Same probe as TryCreate, yielding a proxy around innerRef on success.
        HRESULT hr = pUnknown->QueryInterface(__uuidof<ID2D1ResourceTexture>(), (void**)pObject.GetAddressOf());
        return hr.SUCCEEDED
            ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
            : null;
    }
}
