/*
 * Creates DxgiSwapChain3 wrappers and proxies. The direct forms wrap a pointer that is already an
 * IDXGISwapChain3. The Try forms use QueryInterface on any IUnknown and give null when that
 * interface is unavailable. The proxy forms place the pointer, an existing inner reference and the
 * proxy options in a DxgiSwapChain3Proxy.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi.Proxies;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Dxgi;

unsafe partial class DxgiSwapChain3
{
    internal static DxgiSwapChain3 Create(IDXGISwapChain3* pObject) => new(pObject);

    internal static DxgiSwapChain3? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDXGISwapChain3> spDxgiSwapChain3 = default;
        // The queried reference belongs to the ComPtr, which releases it on return, once the raw
        // pointer has been passed to Create.
        return pUnknown->QueryInterface(__uuidof<IDXGISwapChain3>(), (void**)spDxgiSwapChain3.GetAddressOf()).SUCCEEDED
             ? Create(spDxgiSwapChain3.Get())
             : null;
    }

    internal static IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        IDXGISwapChain3* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new DxgiSwapChain3Proxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDXGISwapChain3> spDxgiSwapChain3 = default;
        return pUnknown->QueryInterface(__uuidof<IDXGISwapChain3>(), (void**)spDxgiSwapChain3.GetAddressOf()).SUCCEEDED
             ? CreateProxy(innerRef, spDxgiSwapChain3.Get(), proxyOptions)
             : null;
    }
}
