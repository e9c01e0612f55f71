/*
 * Supplies the creation paths for D2D1Resource. Create and CreateProxy directly wrap or proxy a
 * pointer already of that type. The Try variants query an IUnknown first and yield null when the
 * interface is absent.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

internal unsafe partial class D2D1Resource
{
    internal static D2D1Resource Create(
        ID2D1Resource* pObject)
    {
        return new(pObject);
    }

    internal static D2D1Resource? TryCreate(
        IUnknown* pUnknown)
    {
        using ComPtr<ID2D1Resource> pObject = default;

        // The ComPtr holds the reference added by QueryInterface and releases it on return,
        // whatever the outcome.
        HRESULT hr = pUnknown->QueryInterface(__uuidof<ID2D1Resource>(), (void**)pObject.GetAddressOf());
        return hr.SUCCEEDED
            ? Create(pObject.Get())
            : null;
    }

    internal static IObjectRefProxy CreateProxy(
        ComponentModel.IObjectRef innerRef,
        ID2D1Resource* pObject,
        ObjectRefProxyOptions proxyOptions) =>
        new D2D1ResourceProxy(innerRef, pObject, proxyOptions);

    internal static IObjectRefProxy? TryCreateProxy(
        ComponentModel.IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<ID2D1Resource> pObject = default;

        HRESULT hr = pUnknown->QueryInterface(__uuidof<ID2D1Resource>(), (void**)pObject.GetAddressOf());
        return hr.SUCCEEDED
            ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
            : null;
    }
}
