/*
 * Supplies the Direct2D side of a mosaic pixel shader: an unmanaged entry point that creates the
 * D2D1 effect, and a transform that tells Direct2D which areas of its three inputs each output
 * area depends on. The transform pads every rectangle by one sample radius, computed once from the
 * shader's tile size and jitter, so forward, backward and invalidation mapping all use the same
 * margin.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using static ComputeSharp.Hlsl;
using static PaintDotNet.Effects.Gpu.HlslRandom;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// Mosaic effect implemented with ComputeSharp.D2D1.
    /// </summary>
    public sealed partial class PdnMosaicEffect
        : CustomEffect<PdnMosaicEffect.Props>
    {
        internal readonly partial struct MosaicRhombilleShader
            : IPixelShader<MosaicRhombilleShader>
        {
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<MosaicRhombilleShader>(effectImpl);
            }
        }

        private sealed class MosaicRhombilleShaderTransform
            : RefTrackedObject, IPixelShaderTransformImpl
        {
            private readonly int maxSampleOffset;

            public MosaicRhombilleShaderTransform(in MosaicRhombilleShader shader)
            {
                // Reach is half a tile plus jitter, rounded up, plus 2 pixels; e.g. tileSize 10
                // and jitterAmount 1.5 give ceil(6.5) + 2 = 9.
                maxSampleOffset = (int)Math.Ceiling(shader.constants.tileSize * 0.5 + shader.constants.jitterAmount) + 2;
            }

            public void MapInputRectsToOutputRect(
                ReadOnlySpan<RectInt32> inputRects,
                ReadOnlySpan<RectInt32> inputOpaqueSubRects,
                out RectInt32 outputRect,
                out RectInt32 outputOpaqueSubRect)
            {
                // Exactly three inputs are expected; any other count throws.
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 3);

                MapInvalidRect(0, inputRects[0], out RectInt32 rect0);
                MapInvalidRect(1, inputRects[1], out RectInt32 rect1);
                MapInvalidRect(2, inputRects[2], out RectInt32 rect2);

                outputRect = RectInt32.Union(RectInt32.Union(rect0, rect1), rect2);
                // An empty opaque subrect declares no part of the output opaque.
                outputOpaqueSubRect = RectInt32.Zero;
            }

            public void MapOutputRectToInputRects(RectInt32 outputRect, Span<RectInt32> inputRects)
            {
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 3);

                MapInvalidRect(0, outputRect, out RectInt32 inputRect);

                // MapInvalidRect ignores the input index, so all three inputs need the same padded
                // rectangle.
                inputRects.Fill(inputRect);
            }

            public void MapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
            {
                // Inflating in 64-bit keeps rectangles near the int range from overflowing; the
                // result is clamped to LogicallyInfinite before being narrowed back to 32-bit.
                var invalidOutputRect2 = RectInt64.Inflate(invalidInputRect, maxSampleOffset, maxSampleOffset);

                invalidOutputRect = (RectInt32)RectInt64.Intersect(invalidOutputRect2, RectInt32.LogicallyInfinite);
            }
        }
    }
}
