using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace Internal;

internal sealed class PaintDotNet_Direct3D11_ID3D11DeviceContext3_Factory : ComObjectRefFactory
{
    public sealed unsafe override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
    {
        IObjectRef? result = PaintDotNet.Direct3D11.D3D11DeviceContext4.TryCreate((IUnknown*)pUnknown);
        if (result is null)
        {
            result = PaintDotNet.Direct3D11.D3D11DeviceContext3.TryCreate((IUnknown*)pUnknown);
        }
        return result;
    }

    public sealed unsafe override IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        void* pUnknown,
        Type interfaceType,
        ObjectRefProxyOptions proxyOptions) =>
        PaintDotNet.Direct3D11.D3D11DeviceContext4.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions)
            ?? PaintDotNet.Direct3D11.D3D11DeviceContext3.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
}
