/*
 * Wraps an IBlendTransform so its blend description, caching flag, output buffer format and input
 * count are reached through a proxy that calls VerifyNotDisposed before each forward to InnerRef.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IBlendTransformProxy
    : ObjectRefProxy<IBlendTransform>,
      IBlendTransform
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBlendTransformProxy(IBlendTransform objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Checks the wrapped transform, not the proxy, when the proxy is built.
        objectRef.VerifyNotDisposed();
    }

    public BlendDescription Description
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.Description;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            // The BlendDescription value is forwarded as given; no validation happens in the
            // proxy.
            InnerRef.Description = value;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetCached(bool isCached)
    {
        VerifyNotDisposed();
        InnerRef.SetCached(isCached);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetOutputBuffer(
        BufferPrecision bufferPrecision,
        ChannelDepth channelDepth)
    {
        VerifyNotDisposed();
        // Both arguments reach InnerRef in the same order and unchanged.
        InnerRef.SetOutputBuffer(
            bufferPrecision,
            channelDepth);
    }

    public int InputCount
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.InputCount;
        }
    }

    /// <summary>
    /// Flagged Obsolete as an error; if reached it still verifies disposal and forwards via a cast
    /// of InnerRef to IInternalImpl.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
