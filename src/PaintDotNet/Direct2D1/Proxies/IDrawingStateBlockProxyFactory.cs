/*
 * Builds an IDrawingStateBlockProxy for an object reference; the cast throws InvalidCastException
 * when the object is not an IDrawingStateBlock.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IDrawingStateBlockProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IDrawingStateBlockProxy((IDrawingStateBlock)objectRef, proxyOptions);
    }
}
