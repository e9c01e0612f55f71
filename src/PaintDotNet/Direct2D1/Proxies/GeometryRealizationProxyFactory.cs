/*
 * Factory that wraps an object reference in a GeometryRealizationProxy when handed one through the
 * general ObjectRefProxyFactory interface.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class GeometryRealizationProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException if objectRef does not implement
        // IGeometryRealization.
        return new GeometryRealizationProxy(
            (IGeometryRealization)objectRef,
            proxyOptions);
    }
}
