/*
 * Supplies LayerProxy wrappers for ILayer references that arrive as untyped IObjectRef values.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class LayerProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        // Throws InvalidCastException when objectRef is not an ILayer.
        return new LayerProxy((ILayer)objectRef, proxyOptions);
    }
}
