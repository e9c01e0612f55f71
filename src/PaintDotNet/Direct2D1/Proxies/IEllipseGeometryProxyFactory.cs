/*
 * Builds an IEllipseGeometryProxy for an object reference. It first casts the reference to
 * IEllipseGeometry, which throws InvalidCastException when the object does not implement that
 * interface.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IEllipseGeometryProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IEllipseGeometryProxy((IEllipseGeometry)objectRef, proxyOptions);
    }
}
