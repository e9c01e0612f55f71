/*
 * Produces D2D1GdiMetafileSink1 wrappers and proxies from a raw COM pointer, leaving the type
 * check and the construction to that class's static TryCreate methods and returning their nullable
 * result.
 */
namespace Internal;
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

internal sealed class PaintDotNet_Direct2D1_IGdiMetafileSink_Factory : ComObjectRefFactory
{
    public sealed override unsafe IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
    {
        // The pointer is only retyped as IUnknown here, and a null result is returned unchanged.
        return PaintDotNet.Direct2D1.D2D1GdiMetafileSink1.TryCreate((IUnknown*)pUnknown);
    }

    public sealed override unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        return PaintDotNet.Direct2D1.D2D1GdiMetafileSink1.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
    }
}
