/*
 * Casts the generic reference to ISvgStrokeDashArray and wraps it; a reference of another type
 * throws InvalidCastException at the cast.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;

[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ISvgStrokeDashArrayProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ISvgStrokeDashArrayProxy((ISvgStrokeDashArray)objectRef, proxyOptions);
    }
}
