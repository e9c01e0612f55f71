/*
 * Builds an IBlendTransformProxy from an IObjectRef; the cast throws InvalidCastException if the
 * object is not an IBlendTransform.
 */
namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IBlendTransformProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IBlendTransformProxy((IBlendTransform)objectRef, proxyOptions);
    }
}
