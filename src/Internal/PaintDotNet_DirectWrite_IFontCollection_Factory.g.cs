using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace Internal;

internal sealed class PaintDotNet_DirectWrite_IFontCollection_Factory : ComObjectRefFactory
{
    public sealed unsafe override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType) =>
        PaintDotNet.DirectWrite.DWriteFontCollection3.TryCreate((IUnknown*)pUnknown);

    public sealed unsafe override IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        void* pUnknown,
        Type interfaceType,
        ObjectRefProxyOptions proxyOptions) =>
        PaintDotNet.DirectWrite.DWriteFontCollection3.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
}
