/*
 * Creates proxies for drawing-context references by casting the given object reference to
 * IDrawingContext1 and wrapping it, with the caller's options, in a DrawingContext1Proxy.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class DrawingContext1ProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The explicit cast throws InvalidCastException for any non-null reference that does
            // not implement IDrawingContext1.
            return new DrawingContext1Proxy((IDrawingContext1)objectRef, proxyOptions);
        }
    }
}
