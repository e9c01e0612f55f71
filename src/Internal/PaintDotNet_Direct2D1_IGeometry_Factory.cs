/*
 * Turns a COM pointer for a general geometry into a wrapper by trying the specific geometry types
 * one after another, ending with the plain D2D1Geometry. Proxy creation walks the same list in the
 * same order.
 */
namespace Internal;
using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;

internal sealed class PaintDotNet_Direct2D1_IGeometry_Factory : ComObjectRefFactory
{
    public sealed override unsafe IObjectRef? TryCreateWrapper(void* pUnknown, Type interfaceType)
    {
        // Each ?? moves on only when the previous TryCreate returned null, so the first type that
        // accepts the pointer wins. D2D1PathGeometry1 is tried first and D2D1Geometry last, so
        // reordering changes which wrapper a caller gets.
        return PaintDotNet.Direct2D1.D2D1PathGeometry1.TryCreate((IUnknown*)pUnknown) ?? PaintDotNet.Direct2D1.D2D1GeometryGroup.TryCreate((IUnknown*)pUnknown) ?? PaintDotNet.Direct2D1.D2D1TransformedGeometry.TryCreate((IUnknown*)pUnknown) ?? PaintDotNet.Direct2D1.D2D1RectangleGeometry.TryCreate((IUnknown*)pUnknown) ?? PaintDotNet.Direct2D1.D2D1EllipseGeometry.TryCreate((IUnknown*)pUnknown) ?? PaintDotNet.Direct2D1.D2D1RoundedRectangleGeometry.TryCreate((IUnknown*)pUnknown) ?? PaintDotNet.Direct2D1.D2D1Geometry.TryCreate((IUnknown*)pUnknown);
    }

    public sealed override unsafe IObjectRefProxy? TryCreateProxy(IObjectRef innerRef, void* pUnknown, Type interfaceType, ObjectRefProxyOptions proxyOptions)
    {
        // Keep this order matched to TryCreateWrapper. If every step returns null, that null
        // becomes the result.
        return PaintDotNet.Direct2D1.D2D1PathGeometry1.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Direct2D1.D2D1GeometryGroup.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Direct2D1.D2D1TransformedGeometry.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Direct2D1.D2D1RectangleGeometry.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Direct2D1.D2D1EllipseGeometry.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Direct2D1.D2D1RoundedRectangleGeometry.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions) ?? PaintDotNet.Direct2D1.D2D1Geometry.TryCreateProxy(innerRef, (IUnknown*)pUnknown, proxyOptions);
    }
}
