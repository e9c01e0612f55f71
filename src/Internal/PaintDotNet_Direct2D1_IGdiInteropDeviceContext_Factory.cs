/*
 * Wraps a raw COM pointer for the GDI interop device context in a D2D1GdiInteropRenderTarget, or
 * builds a proxy for it, by forwarding to that type's static factory methods.
 */
namespace Internal;
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

internal sealed class PaintDotNet_Direct2D1_IGdiInteropDeviceContext_Factory : ComObjectRefFactory
{
    public sealed override unsafe IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
    {
        // The factory's name refers to a device context, but the wrapper it asks for is the render
        // target type.
        return PaintDotNet.Direct2D1.D2D1GdiInteropRenderTarget.TryCreate((IUnknown*)pUnknown);
    }

    public sealed override unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        return PaintDotNet.Direct2D1.D2D1GdiInteropRenderTarget.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
    }
}
