/*
 * Wraps an IBorderTransform, exposing its X and Y extend modes, caching flag, output buffer format
 * and input count through a proxy. Each member calls VerifyNotDisposed on the proxy first and only
 * then forwards to InnerRef, passing values and results through unchanged.
 */
using PaintDotNet.Imaging;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IBorderTransformProxy
    : ObjectRefProxy<IBorderTransform>,
      IBorderTransform
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBorderTransformProxy(IBorderTransform objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Runs the check on the wrapped transform rather than on the proxy.
        objectRef.VerifyNotDisposed();
    }

    public ExtendMode ExtendModeX
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.ExtendModeX;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            // The setter forwards the value as given; the proxy keeps no copy, so every read goes
            // back to InnerRef.
            VerifyNotDisposed();
            InnerRef.ExtendModeX = value;
        }
    }

    public ExtendMode ExtendModeY
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.ExtendModeY;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            InnerRef.ExtendModeY = value;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetCached(bool isCached)
    {
        VerifyNotDisposed();
        // The flag goes straight to InnerRef; the proxy itself keeps no caching state.
        InnerRef.SetCached(isCached);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetOutputBuffer(
        BufferPrecision bufferPrecision,
        ChannelDepth channelDepth)
    {
        VerifyNotDisposed();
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
    /// Flagged Obsolete as an error; if reached, it verifies disposal and forwards by casting
    /// InnerRef to IInternalImpl.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }
}
