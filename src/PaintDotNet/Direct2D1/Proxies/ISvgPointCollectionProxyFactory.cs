/*
 * Builds an ISvgPointCollectionProxy for a reference that must implement ISvgPointCollection; any
 * other object fails the cast with InvalidCastException before a proxy exists.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;

[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class ISvgPointCollectionProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new ISvgPointCollectionProxy((ISvgPointCollection)objectRef, proxyOptions);
    }
}
