/*
 * Wraps an IConcreteTransform and forwards InputCount, SetCached and SetOutputBuffer to it after a
 * check on the proxy. The constructor runs that check once on the wrapped object instead.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IConcreteTransformProxy
    : ObjectRefProxy<IConcreteTransform>
    , IConcreteTransform
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IConcreteTransformProxy(
        IConcreteTransform objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    public int InputCount
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // The count is read through on each access and never stored, so it reflects the
            // wrapped transform at the time of the call.
            this.VerifyNotDisposed();
            return this.InnerRef.InputCount;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetCached(
        bool isCached)
    {
        this.VerifyNotDisposed();
        this.InnerRef.SetCached(isCached);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetOutputBuffer(
        BufferPrecision bufferPrecision,
        ChannelDepth channelDepth)
    {
        this.VerifyNotDisposed();
        this.InnerRef.SetOutputBuffer(bufferPrecision, channelDepth);
    }
}
