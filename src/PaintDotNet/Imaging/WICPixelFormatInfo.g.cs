namespace PaintDotNet.Imaging;

partial class WICPixelFormatInfo
{
    internal static unsafe WICPixelFormatInfo Create(TerraFX.Interop.Windows.IWICPixelFormatInfo* pObject)
    {
        return new(pObject);
    }

    internal static unsafe WICPixelFormatInfo? TryCreate(TerraFX.Interop.Windows.IUnknown* pUnknown)
    {
        using TerraFX.Interop.Windows.ComPtr<TerraFX.Interop.Windows.IWICPixelFormatInfo> pObject = default;
        return (*pUnknown).QueryInterface(TerraFX.Interop.Windows.Windows.__uuidof<TerraFX.Interop.Windows.IWICPixelFormatInfo>(), (void**)pObject.GetAddressOf()).SUCCEEDED ? Create(pObject.Get()) : null;
    }

    internal static unsafe PaintDotNet.ComponentModel.IObjectRefProxy CreateProxy(PaintDotNet.ComponentModel.IObjectRef innerRef, TerraFX.Interop.Windows.IWICPixelFormatInfo* pObject, PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
    {
        return new PaintDotNet.Imaging.Proxies.WICPixelFormatInfoProxy(innerRef, pObject, proxyOptions);
    }

    internal static unsafe PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(PaintDotNet.ComponentModel.IObjectRef? innerRef, TerraFX.Interop.Windows.IUnknown* pUnknown, PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
    {
        using TerraFX.Interop.Windows.ComPtr<TerraFX.Interop.Windows.IWICPixelFormatInfo> pObject = default;
        return (*pUnknown).QueryInterface(TerraFX.Interop.Windows.Windows.__uuidof<TerraFX.Interop.Windows.IWICPixelFormatInfo>(), (void**)pObject.GetAddressOf()).SUCCEEDED ? CreateProxy(innerRef!, pObject.Get(), proxyOptions) : null;
    }
}
