/*
 * Lets the object-reference proxy system wrap an IPixelShaderTransformImpl. The factory casts the
 * incoming reference and builds an IPixelShaderTransformImplProxy. That proxy checks at
 * construction that the wrapped object is not disposed. Each of its three rectangle-mapping
 * methods calls VerifyNotDisposed on the proxy and then delegates to InnerRef.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects.Proxies
{
    internal sealed class
        IPixelShaderTransformImplProxyFactory
        : ObjectRefProxyFactory
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override ObjectRefProxy
        CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions)
        {
            // The cast throws InvalidCastException if objectRef does not implement
            // IPixelShaderTransformImpl, so the factory must only be given matching references.
            return new IPixelShaderTransformImplProxy((IPixelShaderTransformImpl)objectRef, proxyOptions);
        }
    }


    internal sealed class
        IPixelShaderTransformImplProxy
        : ObjectRefProxy<IPixelShaderTransformImpl>,
        IPixelShaderTransformImpl
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPixelShaderTransformImplProxy(
            IPixelShaderTransformImpl objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped object once at construction; later calls check the proxy instead.
            objectRef.VerifyNotDisposed();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void
        MapInputRectsToOutputRect(
            ReadOnlySpan<RectInt32> inputRects,
            ReadOnlySpan<RectInt32> inputOpaqueSubRects,
            out RectInt32 outputRect,
            out RectInt32 outputOpaqueSubRect)
        {
            VerifyNotDisposed();
            InnerRef.MapInputRectsToOutputRect(inputRects, inputOpaqueSubRects, out outputRect, out outputOpaqueSubRect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void
        MapInvalidRect(
            int inputIndex,
            RectInt32 invalidInputRect,
            out RectInt32 invalidOutputRect)
        {
            VerifyNotDisposed();
            InnerRef.MapInvalidRect(inputIndex, invalidInputRect, out invalidOutputRect);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void
        MapOutputRectToInputRects(
            RectInt32 outputRect,
            Span<RectInt32> inputRects)
        {
            VerifyNotDisposed();
            // The caller's span is passed through for the wrapped object to fill.
            InnerRef.MapOutputRectToInputRects(outputRect, inputRects);
        }
    }
#nullable disable
}
