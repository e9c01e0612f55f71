/*
 * Wraps a Direct2D draw transform in a proxy that forwards each call to the inner IDrawTransform.
 * The factory casts the reference and throws InvalidCastException if it is not one. The proxy does
 * no rectangle math itself: every mapping result comes straight from the inner transform.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class DrawTransformProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            return new DrawTransformProxy((IDrawTransform)objectRef, proxyOptions);
        }
    }

    public class DrawTransformProxy
        : ObjectRefProxy<IDrawTransform>,
          IDrawTransform
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public DrawTransformProxy(IDrawTransform objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetDrawInfo(IDrawInfo drawInfo) => InnerRef.SetDrawInfo(drawInfo);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void MapInputRectsToOutputRect(
            IReadOnlyList<RectInt32> inputRects,
            IReadOnlyList<RectInt32> inputOpaqueSubRects,
            out RectInt32 outputRect,
            out RectInt32 outputOpaqueSubRect) => InnerRef.MapInputRectsToOutputRect(inputRects, inputOpaqueSubRects, out outputRect, out outputOpaqueSubRect);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void MapInvalidRect(
            int inputIndex,
            RectInt32 invalidInputRect,
            out RectInt32 invalidOutputRect) => InnerRef.MapInvalidRect(inputIndex, invalidInputRect, out invalidOutputRect);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void MapOutputRectToInputRects(RectInt32 outputRect, IList<RectInt32> inputRects) => InnerRef.MapOutputRectToInputRects(outputRect, inputRects);

        public int InputCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.InputCount;
        }
    }
}
