/*
 * Builds an IBorderTransformProxy from an IObjectRef; the cast throws InvalidCastException if the
 * object is not an IBorderTransform.
 */
namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IBorderTransformProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IBorderTransformProxy((IBorderTransform)objectRef, proxyOptions);
    }
}
