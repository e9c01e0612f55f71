/*
 * Creates an ITransformProxy after casting the generic reference to ITransform; a reference of
 * another type throws InvalidCastException.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;

[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ITransformProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ITransformProxy((ITransform)objectRef, proxyOptions);
    }
}
