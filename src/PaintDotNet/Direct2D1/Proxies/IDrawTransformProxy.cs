/*
 * Wraps an IDrawTransform and forwards SetDrawInfo, the three rectangle-mapping methods and
 * InputCount to InnerRef. Each of these first runs the proxy's VerifyNotDisposed check. Unlike the
 * other proxies shown, it declares no IInternalImpl member.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies;

internal sealed class IDrawTransformProxy
    : ObjectRefProxy<IDrawTransform>
    , IDrawTransform
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IDrawTransformProxy(IDrawTransform objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void SetDrawInfo(IDrawInfo drawInfo)
    {
        VerifyNotDisposed();
        InnerRef.SetDrawInfo(drawInfo);
    }

    /// <summary>
    /// Both out rectangles are assigned by the call to InnerRef, which meets the language rule that
    /// every out parameter be set before the method returns.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void MapInputRectsToOutputRect(
        ReadOnlySpan<RectInt32> inputRects,
        ReadOnlySpan<RectInt32> inputOpaqueSubRects,
        out RectInt32 outputRect,
        out RectInt32 outputOpaqueSubRect)
    {
        VerifyNotDisposed();
        InnerRef.MapInputRectsToOutputRect(inputRects, inputOpaqueSubRects, out outputRect, out outputOpaqueSubRect);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void MapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
    {
        VerifyNotDisposed();
        InnerRef.MapInvalidRect(inputIndex, invalidInputRect, out invalidOutputRect);
    }

    /// <summary>
    /// The caller supplies inputRects and InnerRef writes into it. The proxy neither sizes the span
    /// nor checks it against InputCount.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void MapOutputRectToInputRects(RectInt32 outputRect, Span<RectInt32> inputRects)
    {
        VerifyNotDisposed();
        InnerRef.MapOutputRectToInputRects(outputRect, inputRects);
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
}
