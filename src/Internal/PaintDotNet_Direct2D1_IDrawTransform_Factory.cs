/*
 * Creates D2D1DrawTransform wrappers and proxies from a raw COM pointer by forwarding to that
 * type's TryCreate and TryCreateProxy, returning their possibly null result unchanged.
 */
namespace Internal;
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

internal sealed class PaintDotNet_Direct2D1_IDrawTransform_Factory : ComObjectRefFactory
{
    public sealed override unsafe IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
    {
        return PaintDotNet.Direct2D1.D2D1DrawTransform.TryCreate((IUnknown*)pUnknown);
    }

    public sealed override unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        // The proxy is built over innerRef, reusing the same pointer, with proxyOptions passed
        // through as given.
        return PaintDotNet.Direct2D1.D2D1DrawTransform.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
    }
}
