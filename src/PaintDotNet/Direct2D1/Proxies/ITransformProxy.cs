/*
 * Forwards ITransform, which maps rectangles between a transform's inputs and its output, to a
 * wrapped object reference. Each member calls the proxy's VerifyNotDisposed and then hands its
 * spans, rectangles and out parameters to InnerRef. The rectangles written to the out parameters
 * are therefore exactly those the inner object produces.
 */
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;

[Equatable]
internal sealed class ITransformProxy
    : ObjectRefProxy<ITransform>
    , ITransform
{
    /// <inheritdoc />
    [EditorBrowsable(EditorBrowsableState.Never)]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ITransformProxy(ITransform objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void MapInputRectsToOutputRect(
        ReadOnlySpan<RectInt32> inputRects,
        ReadOnlySpan<RectInt32> inputOpaqueSubRects,
        out RectInt32 outputRect,
        out RectInt32 outputOpaqueSubRect)
    {
        VerifyNotDisposed();
        // inputRects and inputOpaqueSubRects go through as read-only spans; the inner call assigns
        // the out parameters, which C# requires before the method can return normally.
        InnerRef.MapInputRectsToOutputRect(
            inputRects,
            inputOpaqueSubRects,
            out outputRect,
            out outputOpaqueSubRect);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void MapInvalidRect(
        int inputIndex,
        RectInt32 invalidInputRect,
        out RectInt32 invalidOutputRect)
    {
        VerifyNotDisposed();
        InnerRef.MapInvalidRect(
            inputIndex,
            invalidInputRect,
            out invalidOutputRect);
    }

    /// <inheritdoc/>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void MapOutputRectToInputRects(
        RectInt32 outputRect,
        Span<RectInt32> inputRects)
    {
        VerifyNotDisposed();
        // The caller supplies the inputRects span to be filled, and its length is not checked
        // against InputCount here.
        InnerRef.MapOutputRectToInputRects(
            outputRect,
            inputRects);
    }

    /// <inheritdoc/>
    public int InputCount
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.InputCount;
        }
    }
}
