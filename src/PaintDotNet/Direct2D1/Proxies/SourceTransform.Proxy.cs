/*
 * Wraps an ISourceTransform so each call and property read is forwarded unchanged to the wrapped
 * transform through InnerRef, and the proxy adds no checks or state of its own. The internal
 * factory casts an untyped reference to ISourceTransform and constructs the proxy, passing the
 * options on to the base class.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class SourceTransformProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // A reference that is not an ISourceTransform makes this cast throw
            // InvalidCastException before any proxy is built.
            return new SourceTransformProxy((ISourceTransform)objectRef, proxyOptions);
        }
    }

    public class SourceTransformProxy
        : ObjectRefProxy<ISourceTransform>,
          ISourceTransform
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public SourceTransformProxy(ISourceTransform objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Draw(IDeviceBitmap1 target, RectInt32 drawRect, Point2Int32 targetOrigin)
        {
            InnerRef.Draw(target, drawRect, targetOrigin);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetRenderInfo(IRenderInfo renderInfo)
        {
            InnerRef.SetRenderInfo(renderInfo);
        }

        /// <summary>
        /// Both input lists and both out values pass through untouched, so the results are exactly
        /// what the wrapped transform writes.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void MapInputRectsToOutputRect(IReadOnlyList<RectInt32> inputRects,
                                              IReadOnlyList<RectInt32> inputOpaqueSubRects,
                                              out RectInt32 outputRect,
                                              out RectInt32 outputOpaqueSubRect)
        {
            InnerRef.MapInputRectsToOutputRect(inputRects, inputOpaqueSubRects, out outputRect, out outputOpaqueSubRect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void MapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
        {
            InnerRef.MapInvalidRect(inputIndex, invalidInputRect, out invalidOutputRect);
        }

        /// <summary>
        /// The caller's IList is handed over as is, so any entries the wrapped transform adds or
        /// changes land in that same list instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void MapOutputRectToInputRects(RectInt32 outputRect, IList<RectInt32> inputRects)
        {
            InnerRef.MapOutputRectToInputRects(outputRect, inputRects);
        }

        /// <summary>
        /// Read on every access rather than cached, so it always reflects the wrapped transform's
        /// current value.
        /// </summary>
        public int InputCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.InputCount;
        }
    }
}
