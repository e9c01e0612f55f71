/*
 * Builds DxgiSwapChain2 wrappers and proxies from native pointers. Create and CreateProxy take a
 * pointer already known to be IDXGISwapChain2, while TryCreate and TryCreateProxy first ask an
 * arbitrary IUnknown for that interface through QueryInterface and return null when the object
 * does not support it. The proxy variants wrap an existing inner reference in a
 * DxgiSwapChain2Proxy with the given options.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi.Proxies;
using PaintDotNet.Interop;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Dxgi;

unsafe partial class DxgiSwapChain2
{
    internal static DxgiSwapChain2 Create(IDXGISwapChain2* pObject) => new(pObject);

    internal static DxgiSwapChain2? TryCreate(IUnknown* pUnknown)
    {
        using ComPtr<IDXGISwapChain2> spDxgiSwapChain2 = default;
        // The ComPtr holds the reference that QueryInterface adds and releases it when the method
        // returns, after Create has received the raw pointer.
        return pUnknown->QueryInterface(__uuidof<IDXGISwapChain2>(), (void**)spDxgiSwapChain2.GetAddressOf()).SUCCEEDED
             ? Create(spDxgiSwapChain2.Get())
             : null;
    }

    internal static IObjectRefProxy CreateProxy(
        IObjectRef innerRef,
        IDXGISwapChain2* pObject,
        ObjectRefProxyOptions proxyOptions)
    {
        return new DxgiSwapChain2Proxy(innerRef, pObject, proxyOptions);
    }

    internal static IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        IUnknown* pUnknown,
        ObjectRefProxyOptions proxyOptions)
    {
        using ComPtr<IDXGISwapChain2> spDxgiSwapChain2 = default;
        return pUnknown->QueryInterface(__uuidof<IDXGISwapChain2>(), (void**)spDxgiSwapChain2.GetAddressOf()).SUCCEEDED
             ? CreateProxy(innerRef, spDxgiSwapChain2.Get(), proxyOptions)
             : null;
    }
}
