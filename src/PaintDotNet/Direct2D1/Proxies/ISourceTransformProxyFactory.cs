/*
 * Pairs a factory with a proxy for ISourceTransform. CreateProxy casts the IObjectRef and wraps
 * it, and the proxy forwards drawing, render-info setup, InputCount and the three
 * rectangle-mapping calls to InnerRef after VerifyNotDisposed. Unlike the brush and sprite batch
 * proxies here, it has no Factory, GetFactory or IInternalImpl members.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Proxies
{
    internal sealed class ISourceTransformProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy CreateProxy(
            IObjectRef objectRef,
            ObjectRefProxyOptions proxyOptions)
        {
            // A non-matching objectRef makes the cast throw InvalidCastException.
            return new ISourceTransformProxy((ISourceTransform)objectRef, proxyOptions);
        }
    }

    internal sealed class ISourceTransformProxy
        : ObjectRefProxy<ISourceTransform>,
          ISourceTransform
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ISourceTransformProxy(
            ISourceTransform objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the incoming transform once, at wrap time.
            IsDisposedExtensions.VerifyNotDisposed(objectRef);
        }

        /// <summary>
        /// Target, rectangle and origin reach the inner transform untouched; the proxy does no
        /// clipping.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Draw(IDeviceBitmap target, RectInt32 drawRect, Point2Int32 targetOrigin)
        {
            VerifyNotDisposed();
            InnerRef.Draw(target, drawRect, targetOrigin);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetRenderInfo(IRenderInfo renderInfo)
        {
            VerifyNotDisposed();
            InnerRef.SetRenderInfo(renderInfo);
        }

        /// <summary>
        /// Both read-only spans pass through without length checks; whether their lengths match
        /// each other or InputCount is left to the inner transform. The two output rectangles are
        /// assigned by the inner call.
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

        /// <summary>
        /// inputIndex is not range-checked against InputCount here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void MapInvalidRect(
            int inputIndex,
            RectInt32 invalidInputRect,
            out RectInt32 invalidOutputRect)
        {
            VerifyNotDisposed();
            InnerRef.MapInvalidRect(inputIndex, invalidInputRect, out invalidOutputRect);
        }

        /// <summary>
        /// inputRects is a writable span that the inner transform fills; the proxy forwards it
        /// without comparing its length to InputCount.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void MapOutputRectToInputRects(
            RectInt32 outputRect,
            Span<RectInt32> inputRects)
        {
            VerifyNotDisposed();
            InnerRef.MapOutputRectToInputRects(outputRect, inputRects);
        }

        /// <summary>
        /// Read from InnerRef on every get, so it always matches the inner transform.
        /// </summary>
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
}
