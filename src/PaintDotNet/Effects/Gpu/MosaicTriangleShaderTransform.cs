using System;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects.Gpu;

public sealed partial class PdnMosaicEffect
{
    private sealed class MosaicTriangleShaderTransform(in MosaicTriangleShader shader)
        : RefTrackedObject,
          IPixelShaderTransformImpl
    {
        /// <summary>
        /// How far the pixel shader may sample the source beyond the output pixel's
        /// own position.
        /// <para>
        /// This needs to bound also the jitter: The per-tile sample position is at
        /// most at a (tile size × √3/3 + jitter) distance away from the viewport
        /// position.
        /// </para>
        /// </summary>
        private readonly int maxSampleOffset = (int)Math.Ceiling(shader.constants.tileSize * 0.5773502691896257 + shader.constants.jitterAmount) + 2;

        public void MapInputRectsToOutputRect(
            ReadOnlySpan<RectInt32> inputRects,
            ReadOnlySpan<RectInt32> inputOpaqueSubRects,
            out RectInt32 outputRect,
            out RectInt32 outputOpaqueSubRect)
        {
            ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1);

            MapInvalidRect(0, inputRects[0], out outputRect);

            // Tiles move colour across pixels, so no part of the output is reported as opaque.
            outputOpaqueSubRect = RectInt32.Zero;
        }

        public void MapOutputRectToInputRects(RectInt32 outputRect, Span<RectInt32> inputRects)
        {
            ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1);

            // Sampling reach is symmetric, so the same inflation gives the needed input area.
            MapInvalidRect(0, outputRect, out inputRects[0]);
        }

        public void MapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
        {
            // Work in 64-bit so inflating a rect near the int range cannot overflow before
            // clamping.
            RectInt64 inflatedInvalidInputRect = RectInt64.Inflate(invalidInputRect, maxSampleOffset, maxSampleOffset);
            invalidOutputRect = (RectInt32)RectInt64.Intersect(inflatedInvalidInputRect, RectInt32.LogicallyInfinite);
        }
    }
}
