/*
 * Wraps a generic object reference in an ITransformedGeometryProxy; the cast requires
 * ITransformedGeometry and throws InvalidCastException otherwise.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;

[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ITransformedGeometryProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ITransformedGeometryProxy((ITransformedGeometry)objectRef, proxyOptions);
    }
}
