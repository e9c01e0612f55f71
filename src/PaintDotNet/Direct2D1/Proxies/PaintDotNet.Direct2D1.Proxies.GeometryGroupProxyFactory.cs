/*
 * Builds a GeometryGroupProxy around an object reference that is expected to implement
 * IGeometryGroup.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class GeometryGroupProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException when objectRef does not implement
            // IGeometryGroup.
            return new GeometryGroupProxy((IGeometryGroup)objectRef, proxyOptions);
        }
    }
}
