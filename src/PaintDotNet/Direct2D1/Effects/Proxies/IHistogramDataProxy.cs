/*
 * Wraps an IHistogramData object reference in a proxy, with a factory that builds the proxy from a
 * plain IObjectRef. Every member first checks that the proxy itself is not disposed, then forwards
 * to the wrapped InnerRef and returns its result unchanged, so the proxy adds no histogram logic
 * of its own.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects.Proxies;

internal sealed class IHistogramDataProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        // The cast fails for any reference that does not implement IHistogramData, so this factory
        // only fits that interface.
        return new IHistogramDataProxy((IHistogramData)objectRef, proxyOptions);
    }
}

internal sealed class IHistogramDataProxy
    : ObjectRefProxy<IHistogramData>,
    IHistogramData
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IHistogramDataProxy(
        IHistogramData objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // Verifies the wrapped reference at construction; every later member verifies the proxy
        // instead.
        objectRef.VerifyNotDisposed();
    }

    // IHistogramData

    public IReadOnlyList<Vector4Int64> Bins
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.Bins;
        }
    }

    public Vector4Int64 MaxBinValue
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.MaxBinValue;
        }
    }

    public ColorRgba128Float MeanColor
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.MeanColor;
        }
    }

    public Vector4Int64 SumBinValues
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.SumBinValues;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Single GetBinIntensity(Int32 bin)
    {
        this.VerifyNotDisposed();
        // The bin index goes to the wrapped object unchecked; any range rule belongs to the inner
        // implementation.
        return this.InnerRef.GetBinIntensity(bin);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ColorRgba128Float GetPercentileColor(Single p)
    {
        this.VerifyNotDisposed();
        return this.InnerRef.GetPercentileColor(p);
    }

    [Obsolete("", true)]
    void IInternalImpl.InternalImplementationOnly()
    {
        // Reaches the inner object's explicit implementation through a cast, since that member is
        // only callable through the interface.
        this.VerifyNotDisposed();
        ((IInternalImpl)this.InnerRef).InternalImplementationOnly();
    }
}
