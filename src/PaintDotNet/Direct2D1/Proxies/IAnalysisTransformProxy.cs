/*
 * Wraps an IAnalysisTransform so that each call first runs the proxy's VerifyNotDisposed and then
 * forwards to InnerRef unchanged.
 */
namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IAnalysisTransformProxy
    : ObjectRefProxy<IAnalysisTransform>,
      IAnalysisTransform
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IAnalysisTransformProxy(IAnalysisTransform objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped object itself, not the proxy, at construction.
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ProcessAnalysisResults(ExtentPtr<byte> analysisData)
    {
        VerifyNotDisposed();
        InnerRef.ProcessAnalysisResults(analysisData);
    }
}
