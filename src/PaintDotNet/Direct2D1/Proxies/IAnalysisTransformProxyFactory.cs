/*
 * Creates an IAnalysisTransformProxy from a generic IObjectRef; the cast throws
 * InvalidCastException when the object is not an IAnalysisTransform.
 */
namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IAnalysisTransformProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
    {
        return new IAnalysisTransformProxy((IAnalysisTransform)objectRef, proxyOptions);
    }
}
