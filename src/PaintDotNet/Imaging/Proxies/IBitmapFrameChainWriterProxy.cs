/*
 * Wraps a frame chain writer. It runs the proxy's VerifyNotDisposed check before forwarding each
 * call to the inner writer, and the constructor also checks the inner writer once.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IBitmapFrameChainWriterProxy
    : ObjectRefProxy<IBitmapFrameChainWriter>,
    IBitmapFrameChainWriter
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapFrameChainWriterProxy(
        IBitmapFrameChainWriter objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapFrameEncode AppendFrameToChain(
        BitmapChainType chainType,
        out IPropertyBag2 encoderOptions)
    {
        VerifyNotDisposed();
        // The inner writer fills the out option bag. The proxy does not call IsChainTypeSupported
        // first, and it does not wrap the frame it returns.
        return InnerRef.AppendFrameToChain(chainType, out encoderOptions);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool IsChainTypeSupported(BitmapChainType chainType)
    {
        VerifyNotDisposed();
        return InnerRef.IsChainTypeSupported(chainType);
    }
}
