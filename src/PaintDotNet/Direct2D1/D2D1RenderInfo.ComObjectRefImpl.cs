/*
 * Provides the creation paths for D2D1RenderInfo. Create and CreateProxy wrap a pointer already
 * typed as ID2D1RenderInfo, while TryCreate and TryCreateProxy first query an IUnknown for that
 * interface and return null if the object doesn't implement it.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Proxies;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1;

internal unsafe partial class D2D1RenderInfo
{
    internal static D2D1RenderInfo Create(
        ID2D1RenderInfo* pObject)
    {
        return new(pObject);
    }

    internal static D2D1RenderInfo? TryCreate(
        IUnknown* pUnknown)
    {
        using ComPtr<ID2D1RenderInfo> pObject = default;

        // The using ComPtr releases the reference QueryInterface adds when the method returns, on
        // both the success and the null path.
        HRESULT hr = pUnknown->QueryInterface(__uuidof<ID2D1RenderInfo>(), (void**)pObject.GetAddressOf());
        return hr.SUCCEEDED
            ? Create(pObject.Get())
            : null;
    }

    internal static IObjectRefProxy CreateProxy(
        ComponentModel.IObjectRef innerRef,
        ID2D1RenderInfo* pObject,
        ObjectRefProxyOptions proxyOptions) =>
        new D2D1RenderInfoProxy(innerRef, pObject, proxyOptions);

    internal static IObjectRefProxy? TryCreateProxy(
        ComponentModel.IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<ID2D1RenderInfo> pObject = default;

        // As in TryCreate, a failed query gives null rather than an exception.
        HRESULT hr = pUnknown->QueryInterface(__uuidof<ID2D1RenderInfo>(), (void**)pObject.GetAddressOf());
        return hr.SUCCEEDED
            ? CreateProxy(innerRef, pObject.Get(), proxyOptions)
            : null;
    }
}
