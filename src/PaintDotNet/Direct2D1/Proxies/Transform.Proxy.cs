/*
 * Wraps an ITransform so its three rectangle-mapping methods and InputCount are forwarded
 * unchanged to the wrapped transform through InnerRef. It exposes the same mapping members as the
 * source transform proxy, but without Draw or SetRenderInfo. The internal factory casts an untyped
 * reference and builds the proxy.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class TransformProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // Throws InvalidCastException for a reference that is not an ITransform.
            return new TransformProxy((ITransform)objectRef, proxyOptions);
        }
    }

    public class TransformProxy
        : ObjectRefProxy<ITransform>,
          ITransform
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public TransformProxy(ITransform objectRef, ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void MapInputRectsToOutputRect(IReadOnlyList<RectInt32> inputRects,
                                              IReadOnlyList<RectInt32> inputOpaqueSubRects,
                                              out RectInt32 outputRect, 
                                              out RectInt32 outputOpaqueSubRect)
        {
            InnerRef.MapInputRectsToOutputRect(inputRects, inputOpaqueSubRects, out outputRect, out outputOpaqueSubRect);
        }

        /// <summary>
        /// inputIndex is not checked against InputCount here; an out-of-range index reaches the
        /// wrapped transform as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void MapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
        {
            InnerRef.MapInvalidRect(inputIndex, invalidInputRect, out invalidOutputRect);
        }

        /// <summary>
        /// The caller's list instance is passed along, so whatever the wrapped transform writes
        /// into it is visible to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void MapOutputRectToInputRects(RectInt32 outputRect, IList<RectInt32> inputRects)
        {
            InnerRef.MapOutputRectToInputRects(outputRect, inputRects);
        }

        public int InputCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => InnerRef.InputCount;
        }
    }
}
