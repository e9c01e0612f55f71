/*
 * Builds D2D1EllipseGeometry wrappers and proxies for a raw COM pointer, handing both jobs to that
 * type's static TryCreate and TryCreateProxy methods, whose result, null included, is returned.
 */
namespace Internal;
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

internal sealed class PaintDotNet_Direct2D1_IEllipseGeometry_Factory : ComObjectRefFactory
{
    public sealed override unsafe IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
    {
        return PaintDotNet.Direct2D1.D2D1EllipseGeometry.TryCreate((IUnknown*)pUnknown);
    }

    public sealed override unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        // innerRef, the retyped pointer and proxyOptions pass through unchanged to the ellipse
        // proxy.
        return PaintDotNet.Direct2D1.D2D1EllipseGeometry.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
    }
}
