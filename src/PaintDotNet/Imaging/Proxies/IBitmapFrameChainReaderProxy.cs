/*
 * Wraps a frame chain reader. It runs the proxy's VerifyNotDisposed check before forwarding each
 * call, and the constructor checks the wrapped reader once.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;

internal sealed class IBitmapFrameChainReaderProxy
    : ObjectRefProxy<IBitmapFrameChainReader>,
    IBitmapFrameChainReader
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapFrameChainReaderProxy(
        IBitmapFrameChainReader objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmapFrameDecode GetChainedFrame(BitmapChainType chainType, int index)
    {
        VerifyNotDisposed();
        // The index and chain type are not validated here, so any range checking is left to the
        // inner reader. The frame it returns is not wrapped.
        return InnerRef.GetChainedFrame(chainType, index);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public int GetChainedFrameCount(BitmapChainType chainType)
    {
        VerifyNotDisposed();
        return InnerRef.GetChainedFrameCount(chainType);
    }
}
