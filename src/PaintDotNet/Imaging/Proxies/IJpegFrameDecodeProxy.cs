/*
 * Wraps a JPEG frame decoder and forwards its indexing support query and the calls that set or
 * clear indexing to the wrapped object, running VerifyNotDisposed on the proxy before each one.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Imaging.Proxies;

#pragma warning disable IDE1006

internal sealed class IJpegFrameDecodeProxy
    : ObjectRefProxy<IJpegFrameDecode>,
      IJpegFrameDecode
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IJpegFrameDecodeProxy(IJpegFrameDecode objectRef, ObjectRefProxyOptions proxyOptions)
    : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    public bool IsIndexingSupported
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.IsIndexingSupported;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ClearIndexing()
    {
        this.VerifyNotDisposed();
        InnerRef.ClearIndexing();
    }

    /// <summary>
    /// options and horizontalIntervalSize reach the inner decoder unchanged; the proxy does not
    /// check the interval size.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetIndexing(JpegIndexingOptions options, int horizontalIntervalSize)
    {
        this.VerifyNotDisposed();
        InnerRef.SetIndexing(options, horizontalIntervalSize);
    }
}
