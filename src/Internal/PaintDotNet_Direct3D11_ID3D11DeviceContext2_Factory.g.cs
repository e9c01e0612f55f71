using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace Internal;

internal sealed class PaintDotNet_Direct3D11_ID3D11DeviceContext2_Factory : ComObjectRefFactory
{
    public sealed unsafe override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
    {
        IObjectRef? result;
        if (PaintDotNet.Direct3D11.D3D11DeviceContext4.TryCreate((IUnknown*)pUnknown) is { } tmp0)
        {
            result = tmp0;
        }
        else if (PaintDotNet.Direct3D11.D3D11DeviceContext3.TryCreate((IUnknown*)pUnknown) is { } tmp1)
        {
            result = tmp1;
        }
        else if (PaintDotNet.Direct3D11.D3D11DeviceContext2.TryCreate((IUnknown*)pUnknown) is { } tmp2)
        {
            result = tmp2;
        }
        else
        {
            result = null;
        }
        return result;
    }

    public sealed unsafe override IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        void* pUnknown,
        Type interfaceType,
        ObjectRefProxyOptions proxyOptions)
    {
        IObjectRefProxy? result;
        if (PaintDotNet.Direct3D11.D3D11DeviceContext4.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) is { } tmp0)
        {
            result = tmp0;
        }
        else if (PaintDotNet.Direct3D11.D3D11DeviceContext3.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) is { } tmp1)
        {
            result = tmp1;
        }
        else if (PaintDotNet.Direct3D11.D3D11DeviceContext2.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) is { } tmp2)
        {
            result = tmp2;
        }
        else
        {
            result = null;
        }
        return result;
    }
}
