/*
 * Builds an IGeometryProxy for an object reference by casting it to IGeometry; a reference of any
 * other type makes the cast throw InvalidCastException.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IGeometryProxyFactory : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) => new IGeometryProxy((IGeometry)objectRef, proxyOptions);
}
