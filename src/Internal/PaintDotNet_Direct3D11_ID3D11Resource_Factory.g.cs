using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace Internal;

internal sealed class PaintDotNet_Direct3D11_ID3D11Resource_Factory : ComObjectRefFactory
{
    public sealed unsafe override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType) =>
        PaintDotNet.Direct3D11.D3D11Resource.TryCreate((IUnknown*)pUnknown);

    public sealed unsafe override IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        void* pUnknown,
        Type interfaceType,
        ObjectRefProxyOptions proxyOptions) =>
        PaintDotNet.Direct3D11.D3D11Resource.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
}
