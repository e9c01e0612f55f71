/*
 * Builds an IBoundsAdjustmentTransformProxy from an IObjectRef; the cast throws
 * InvalidCastException if the object is not an IBoundsAdjustmentTransform.
 */
namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IBoundsAdjustmentTransformProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IBoundsAdjustmentTransformProxy((IBoundsAdjustmentTransform)objectRef, proxyOptions);
    }
}
