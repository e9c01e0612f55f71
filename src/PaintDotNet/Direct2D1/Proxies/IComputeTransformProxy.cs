/*
 * Wraps an IComputeTransform so that its rect-mapping, thread-group and compute-info calls reach
 * the wrapped transform only after a check on the proxy. Each member, including the InputCount
 * getter, calls VerifyNotDisposed on the proxy and then forwards its arguments and results
 * unchanged. The wrapped call fills out parameters directly, and this class computes and caches
 * nothing.
 */
using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IComputeTransformProxy
    : ObjectRefProxy<IComputeTransform>
    , IComputeTransform
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IComputeTransformProxy(
        IComputeTransform objectRef,
        ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        // This checks the wrapped transform once, at construction; later checks run on the proxy.
        objectRef.VerifyNotDisposed();
    }

    public int InputCount
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            this.VerifyNotDisposed();
            return this.InnerRef.InputCount;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Vector3Int32 CalculateThreadgroups(
        RectInt32 outputRect)
    {
        this.VerifyNotDisposed();
        // The thread-group counts come straight from the wrapped transform for the given output
        // rect and are not clamped or adjusted here.
        return InnerRef.CalculateThreadgroups(outputRect);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetComputeInfo(
        IComputeInfo computeInfo)
    {
        this.VerifyNotDisposed();
        this.InnerRef.SetComputeInfo(computeInfo);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void MapInputRectsToOutputRect(
        ReadOnlySpan<RectInt32> inputRects,
        ReadOnlySpan<RectInt32> inputOpaqueSubRects,
        out RectInt32 outputRect,
        out RectInt32 outputOpaqueSubRect)
    {
        this.VerifyNotDisposed();
        // The inner call assigns both out rects, which meets the compiler's rule that out
        // parameters are assigned before return.
        InnerRef.MapInputRectsToOutputRect(inputRects, inputOpaqueSubRects, out outputRect, out outputOpaqueSubRect);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void MapInvalidRect(
        int inputIndex,
        RectInt32 invalidInputRect,
        out RectInt32 invalidOutputRect)
    {
        this.VerifyNotDisposed();
        InnerRef.MapInvalidRect(inputIndex, invalidInputRect, out invalidOutputRect);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void MapOutputRectToInputRects(
        RectInt32 outputRect,
        Span<RectInt32> inputRects)
    {
        this.VerifyNotDisposed();
        // The caller's span is passed through, so the wrapped transform writes the input rects
        // straight into the caller's storage.
        InnerRef.MapOutputRectToInputRects(outputRect, inputRects);
    }
}
