using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace Internal;

internal sealed class PaintDotNet_Direct3D11_ID3D11View_Factory : ComObjectRefFactory
{
    public sealed unsafe override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
    {
        IObjectRef? result = PaintDotNet.Direct3D11.D3D11DepthStencilView.TryCreate((IUnknown*)pUnknown);
        if (result is null)
        {
            result = PaintDotNet.Direct3D11.D3D11RenderTargetView.TryCreate((IUnknown*)pUnknown);
        }
        if (result is null)
        {
            result = PaintDotNet.Direct3D11.D3D11ShaderResourceView.TryCreate((IUnknown*)pUnknown);
        }
        if (result is null)
        {
            result = PaintDotNet.Direct3D11.D3D11UnorderedAccessView.TryCreate((IUnknown*)pUnknown);
        }
        return result;
    }

    public sealed unsafe override IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        void* pUnknown,
        Type interfaceType,
        ObjectRefProxyOptions proxyOptions) =>
        PaintDotNet.Direct3D11.D3D11DepthStencilView.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Direct3D11.D3D11RenderTargetView.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Direct3D11.D3D11ShaderResourceView.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Direct3D11.D3D11UnorderedAccessView.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
}
