/*
 * Builds an EllipseGeometryProxy around an object reference that is expected to be an
 * IEllipseGeometry.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class EllipseGeometryProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException when objectRef does not implement
            // IEllipseGeometry.
            return new EllipseGeometryProxy((IEllipseGeometry)objectRef, proxyOptions);
        }
    }
}
