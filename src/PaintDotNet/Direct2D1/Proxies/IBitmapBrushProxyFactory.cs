/*
 * Builds an IBitmapBrushProxy around an IObjectRef, casting it to IBitmapBrush; a mismatched
 * object makes the cast throw InvalidCastException.
 */
namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IBitmapBrushProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IBitmapBrushProxy((IBitmapBrush)objectRef, proxyOptions);
    }
}
