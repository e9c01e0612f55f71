/*
 * Wraps an IPassthroughAnalysisData so that each member calls VerifyNotDisposed on the proxy
 * before reading or calling InnerRef, the wrapped object held by the base ObjectRefProxy.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects.Proxies;

internal sealed class IPassthroughAnalysisDataProxy
    : ObjectRefProxy<IPassthroughAnalysisData>,
      IPassthroughAnalysisData
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPassthroughAnalysisDataProxy(IPassthroughAnalysisData objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    public Point2Int32 Location 
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return InnerRef.Location;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public RegionPtr<Vector4Float> AsRegionPtr()
    {
        this.VerifyNotDisposed();
        return InnerRef.AsRegionPtr();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IBitmap GetBitmap(in PixelFormat format)
    {
        this.VerifyNotDisposed();
        return InnerRef.GetBitmap(in format);
    }

    /// <summary>
    /// Obsolete with error set to true makes any direct call a compile error. The explicit
    /// implementation still satisfies IInternalImpl and forwards through a cast of InnerRef.
    /// </summary>
    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        this.VerifyNotDisposed();
        ((IInternalImpl)InnerRef).InternalImplementationOnly();
    }

    /// <summary>
    /// The explicit interface member routes to the public GetBitmap, so both paths share one
    /// disposal check; in passes the format by read-only reference.
    /// </summary>
    IBitmap IPassthroughAnalysisData.GetBitmap(in PixelFormat format) => GetBitmap(in format);
}
