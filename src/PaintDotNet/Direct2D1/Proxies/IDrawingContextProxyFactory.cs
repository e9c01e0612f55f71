/*
 * Creates proxies for drawing-context object references by casting each incoming reference and
 * wrapping it with the given options.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IDrawingContextProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        // The cast throws InvalidCastException when a non-null reference does not implement
        // IDrawingContext.
        return new IDrawingContextProxy((IDrawingContext)objectRef, proxyOptions);
    }
}
