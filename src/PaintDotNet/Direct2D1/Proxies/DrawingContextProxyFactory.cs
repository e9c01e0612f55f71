/*
 * Wraps an object reference in a DrawingContextProxy, casting it to IDrawingContext and passing
 * the proxy options straight through.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class DrawingContextProxyFactory : ObjectRefProxyFactory
    {
        /// <summary>
        /// The cast throws InvalidCastException when objectRef is not an IDrawingContext.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions) => new DrawingContextProxy((IDrawingContext)objectRef, proxyOptions);
    }
}
