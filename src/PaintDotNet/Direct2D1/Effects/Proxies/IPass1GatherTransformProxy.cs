/*
 * Proxy and factory for the first gather-pass transform of HistogramEffect2, whose interface is
 * nested inside HistogramEffect2.Impl. The proxy exposes the pass's sizing values and its
 * rectangle-mapping methods. Each member checks that the proxy is not disposed, then forwards to
 * InnerRef. Out parameters are bound straight to the inner call, so whatever the inner transform
 * writes reaches the caller unchanged.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects.Proxies;

internal sealed class IPass1GatherTransformProxyFactory
    : ObjectRefProxyFactory
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public override ObjectRefProxy CreateProxy(
        IObjectRef objectRef,
        ObjectRefProxyOptions proxyOptions)
    {
        // Only references that implement the nested IPass1GatherTransform get past this cast.
        return new IPass1GatherTransformProxy((HistogramEffect2.Impl.IPass1GatherTransform)objectRef, proxyOptions);
    }
}

internal sealed class IPass1GatherTransformProxy
    : ObjectRefProxy<HistogramEffect2.Impl.IPass1GatherTransform>,
    HistogramEffect2.Impl.IPass1GatherTransform
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IPass1GatherTransformProxy(
        HistogramEffect2.Impl.IPass1GatherTransform objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // The wrapped reference is checked once here; later members check the proxy.
        objectRef.VerifyNotDisposed();
    }

    // IPass1GatherTransform

    public Int32 Bins
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.Bins;
        }
    }

    public Int32 GatherTileSize
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.GatherTileSize;
        }
    }

    public RectInt32 InputRect
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.InputRect;
        }
    }

    public Int32 InputTileSizeLog2
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.InputTileSizeLog2;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void MapInputRectsToOutputRect(
        ReadOnlySpan<RectInt32> inputRects,
        ReadOnlySpan<RectInt32> inputOpaqueSubRects,
        out RectInt32 outputRect,
        out RectInt32 outputOpaqueSubRect)
    {
        this.VerifyNotDisposed();
        // Both spans are handed over as they are, with no check here that their lengths match
        // InputCount.
        this.InnerRef.MapInputRectsToOutputRect(
            inputRects,
            inputOpaqueSubRects,
            out outputRect,
            out outputOpaqueSubRect);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void MapInvalidRect(
        Int32 inputIndex,
        RectInt32 invalidInputRect,
        out RectInt32 invalidOutputRect)
    {
        this.VerifyNotDisposed();
        // inputIndex is passed on without any range check against InputCount.
        this.InnerRef.MapInvalidRect(
            inputIndex,
            invalidInputRect,
            out invalidOutputRect);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void MapOutputRectToInputRects(
        RectInt32 outputRect,
        Span<RectInt32> inputRects)
    {
        this.VerifyNotDisposed();
        // The caller's span is passed as it is, so anything the inner transform writes lands
        // directly in the caller's buffer.
        this.InnerRef.MapOutputRectToInputRects(
            outputRect,
            inputRects);
    }

    public Int32 InputCount
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // Read from the inner transform every time; the value is not cached.
            this.VerifyNotDisposed();
            return this.InnerRef.InputCount;
        }
    }
}
