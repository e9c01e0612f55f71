/*
 * Factory that wraps an object reference in a GradientStopCollectionProxy after casting it to
 * IGradientStopCollection.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class GradientStopCollectionProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException if objectRef is not an IGradientStopCollection.
        return new GradientStopCollectionProxy(
            (IGradientStopCollection)objectRef,
            proxyOptions);
    }
}
