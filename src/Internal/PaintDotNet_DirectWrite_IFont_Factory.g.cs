using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

namespace Internal;

internal sealed class PaintDotNet_DirectWrite_IFont_Factory : ComObjectRefFactory
{
    public sealed unsafe override IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType) =>
        PaintDotNet.DirectWrite.DWriteFont3.TryCreate((IUnknown*)pUnknown);

    public sealed unsafe override IObjectRefProxy? TryCreateProxy(
        IObjectRef innerRef,
        void* pUnknown,
        Type interfaceType,
        ObjectRefProxyOptions proxyOptions) =>
        PaintDotNet.DirectWrite.DWriteFont3.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
}
