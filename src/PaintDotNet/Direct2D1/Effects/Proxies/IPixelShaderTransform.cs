/*
 * Forwards calls to a wrapped pixel shader transform through an object-reference proxy. The
 * constructor checks that the wrapped object is not disposed, and each member calls
 * VerifyNotDisposed on the proxy before delegating to InnerRef. Results, out parameters and
 * exceptions come straight from the wrapped object. No member adds validation or state of its own.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects.Proxies
{
#nullable enable


    internal sealed class
        IPixelShaderTransformProxy
        : ObjectRefProxy<IPixelShaderTransform>,
        IPixelShaderTransform
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public IPixelShaderTransformProxy(
            IPixelShaderTransform objectRef,
            ObjectRefProxyOptions proxyOptions)
            : base(objectRef, proxyOptions)
        {
            // Checks the wrapped object itself at construction, so a proxy is never created around
            // an already-disposed transform.
            objectRef.VerifyNotDisposed();
        }

        public Type
        ShaderType
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // The proxy is checked before the wrapped object is read, so a disposed proxy
                // throws even if the object behind it is still alive.
                return InnerRef.ShaderType;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void
        RemoveInputLevelOfDetailCountOverride(
            int inputIndex)
        {
            VerifyNotDisposed();
            InnerRef.RemoveInputLevelOfDetailCountOverride(inputIndex);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void
        SetConstants(
            ReadOnlySpan<byte> buffer)
        {
            VerifyNotDisposed();
            // The span is handed on as-is; its length and layout must match what the wrapped
            // transform expects for its constant buffer.
            InnerRef.SetConstants(buffer);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void
        SetInputFilterOverride(
            int inputIndex,
            TextureFilter filter)
        {
            VerifyNotDisposed();
            InnerRef.SetInputFilterOverride(inputIndex, filter);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void
        SetInputLevelOfDetailCountOverride(
            int inputIndex,
            int levelOfDetailCount)
        {
            VerifyNotDisposed();
            InnerRef.SetInputLevelOfDetailCountOverride(inputIndex, levelOfDetailCount);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void
        SetResourceTexture(
            int index,
            IPixelShaderResourceTexture psResourceTexture)
        {
            VerifyNotDisposed();
            // The resource texture argument is forwarded unchanged.
            InnerRef.SetResourceTexture(index, psResourceTexture);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void
        SetTransformImplOverride(
            IPixelShaderTransformImpl transformImplOverride)
        {
            VerifyNotDisposed();
            // The override is forwarded unchanged.
            InnerRef.SetTransformImplOverride(transformImplOverride);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void
        SetDrawInfo(
            IDrawInfo drawInfo)
        {
            VerifyNotDisposed();
            InnerRef.SetDrawInfo(drawInfo);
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
            // Both output rectangles come from the wrapped object; if VerifyNotDisposed throws,
            // the out parameters are never assigned by a caller-visible path.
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
            // The caller allocates inputRects, and the wrapped object fills it.
            InnerRef.MapOutputRectToInputRects(outputRect, inputRects);
        }

        public int
        InputCount
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                VerifyNotDisposed();
                // Read on every access with no caching, so the value tracks the wrapped object.
                return InnerRef.InputCount;
            }
        }
    }
}
