/*
 * Produces DxgiSwapChain4 wrappers and DxgiSwapChain4Proxy proxies. Create and CreateProxy accept
 * a known IDXGISwapChain4 pointer. TryCreate and TryCreateProxy obtain that interface from an
 * arbitrary IUnknown through QueryInterface and return null when the query fails. Proxies also
 * carry the inner reference and the options they are given.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi.Proxies;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Dxgi;

unsafe partial class DxgiSwapChain4
{
    internal static DxgiSwapChain4 Create(IDXGISwapChain4* pObject) => new(pObject);

    internal static DxgiSwapChain4? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDXGISwapChain4> spDxgiSwapChain4 = default;
        // The ComPtr's using scope releases the reference added by QueryInterface when the method
        // exits, after Create has received the pointer.
        return pUnknown->QueryInterface(__uuidof<IDXGISwapChain4>(), (void**)spDxgiSwapChain4.GetAddressOf()).SUCCEEDED
             ? Create(spDxgiSwapChain4.Get())
             : null;
    }

    internal static IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        IDXGISwapChain4* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new DxgiSwapChain4Proxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDXGISwapChain4> spDxgiSwapChain4 = default;
        return pUnknown->QueryInterface(__uuidof<IDXGISwapChain4>(), (void**)spDxgiSwapChain4.GetAddressOf()).SUCCEEDED
             ? CreateProxy(innerRef, spDxgiSwapChain4.Get(), proxyOptions)
             : null;
    }
}
