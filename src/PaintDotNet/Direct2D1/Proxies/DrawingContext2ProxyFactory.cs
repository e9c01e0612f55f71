/*
 * Builds proxies for drawing-context object references, wrapping each given reference in a new
 * DrawingContext2Proxy with the caller's options.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class DrawingContext2ProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException when objectRef does not implement
            // IDrawingContext2, while a null reference passes through unchanged.
            return new DrawingContext2Proxy(
                (IDrawingContext2)objectRef,
                proxyOptions);
        }
    }
}
