/*
 * Renders a square-tile mosaic on the GPU: each pixel is mapped to a tile on a grid anchored at
 * constants.center, and the pixel takes its colour from one jittered sample near that tile's
 * centre. Lightness jitter, optional bevel shading and grout blending are then applied to that
 * colour. Random values are seeded by tile index, so every pixel of a tile draws the same jitter.
 * The transform class tells Direct2D how far the shader reads from each output pixel, inflating
 * rectangles by the same reach in both mapping directions.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;

using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

using CommunityToolkit.HighPerformance;

namespace PaintDotNet.Effects.Gpu;

/// <summary>
/// Turns an image into a grid of square tiles, each filled with a colour sampled
/// near its centre. Tiles can be spaced with a coloured grout, bevelled, and
/// jittered in position and lightness so nothing lines up too neatly.
/// </summary>
public sealed partial class PdnMosaicEffect : CustomEffect<PdnMosaicEffect.Props>
{
    private sealed class MosaicSquareShaderTransform
        : RefTrackedObject, IPixelShaderTransformImpl
    {
        // Half the tile's diagonal plus the jitter is the farthest a pixel can
        // sample from; one more pixel covers the rounding.
        private readonly int maxSampleOffset;

        public MosaicSquareShaderTransform(in MosaicSquareShader shader)
        {
            // The factor is half of the square root of two. For example, tileSize 20 and
            // jitterAmount 3 give ceil(14.14 + 3) + 1 = 19 pixels.
            maxSampleOffset = (int)Math.Ceiling(shader.constants.tileSize * 0.7071067811865476
                + shader.constants.jitterAmount) + 1;
        }

        public void MapInputRectsToOutputRect(
            ReadOnlySpan<RectInt32> inputRects,
            ReadOnlySpan<RectInt32> inputOpaqueSubRects,
            out RectInt32 outputRect,
            out RectInt32 outputOpaqueSubRect)
        {
            // Only a single input is supported, and any other count throws.
            ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1);

            MapInvalidRect(0, inputRects[0], out outputRect);
            // The output promises no opaque region.
            outputOpaqueSubRect = RectInt32.Zero;
        }

        public void MapOutputRectToInputRects(RectInt32 outputRect, Span<RectInt32> inputRects)
        {
            ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1);

            // The sampling reach is symmetric, so the same inflation gives the input region an
            // output rectangle needs.
            MapInvalidRect(0, outputRect, out inputRects[0]);
        }

        public void MapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
        {
            // Inflating in 64 bits avoids overflow near the Int32 limits, and the intersection
            // brings the result back into range before the cast.
            RectInt64 rect = RectInt64.Inflate(invalidInputRect, maxSampleOffset, maxSampleOffset);
            invalidOutputRect = (RectInt32)RectInt64.Intersect(rect, RectInt32.LogicallyInfinite);
        }
    }

    internal readonly partial struct MosaicSquareShader
        : IPixelShader<MosaicSquareShader>
    {
        public float4 Execute()
        {
            float2 scenePosition = D2D.GetScenePosition().XY;
            // Flooring gives whole-pixel coordinates, so tile lookup and edge distance are
            // evaluated per pixel.
            float2 pixel = Hlsl.Floor(scenePosition);

            float4 tile = GetTile(pixel);

            // Every pixel of a tile has to agree on the jitter, so the
            // sequence is seeded per tile, not per pixel.
            uint state = HlslRandom.PcgInitializedSeed(constants.seed, tile.XY);

            // The three draws map [0,1) onto [-1,1), and their order fixes which value plays which
            // role, so reordering them reshuffles every tile.
            float jitterX = HlslRandom.PcgNextFloat(ref state) * 2.0f - 1.0f;
            float jitterY = HlslRandom.PcgNextFloat(ref state) * 2.0f - 1.0f;
            float lightnessNoise = HlslRandom.PcgNextFloat(ref state) * 2.0f - 1.0f;

            // Flooring and adding 0.5 snaps the sample onto a pixel centre. For example, centre
            // (30,50) with jitter (0.4,-0.2) times 5 gives (32,49), then (32.5,49.5).
            float2 samplePosition = Hlsl.Floor(tile.ZW + new float2(jitterX, jitterY) * constants.jitterAmount)
                                  + (float2)0.5f;

            // The sample call takes an offset relative to the current pixel, not an absolute
            // position.
            float2 sampleOffset = samplePosition - scenePosition;
            float4 tileColor = D2D.SampleInputAtOffset(0, sampleOffset);

            float edgeDistance = GetEdgeDistance(pixel);
            float groutMask = 0.0f;
            if (constants.groutHalfWidth > 0.0f)
            {
                // The mask is 1 where the edge distance is at or below groutInner, falls smoothly
                // to 0 at groutOuter, and selects the grout colour where it is high.
                groutMask = 1.0f - Hlsl.SmoothStep(
                    constants.groutInner,
                    constants.groutOuter,
                    edgeDistance);
            }

            // For example, lightnessJitter 0.2 gives a multiplier between 0.8 and 1.2.
            float lightness = 1.0f + lightnessNoise * constants.lightnessJitter;
            float3 flatRgb = tileColor.RGB * lightness;
            float flatAlpha = tileColor.A;

            float3 litTile = flatRgb * GetBevelModulation(pixel, edgeDistance);
            // Bevel highlights are capped at white, unless the flat colour already exceeded it.
            float3 litCeiling = Hlsl.Max(flatRgb, new float3(1.0f, 1.0f, 1.0f));
            float3 grouted = Hlsl.Lerp(Hlsl.Min(litTile, litCeiling), constants.groutColor, groutMask);

            // Alpha comes only from the sample and is untouched by grout and bevel.
            return new float4(grouted, flatAlpha);
        }

        private float4 GetTile(float2 point)
        {
            // For example, center (0,0), tileSize 10 and point (23,7) give index (2,0) and centre
            // (25,5).
            float2 index = Hlsl.Floor((point - constants.center) * constants.invTileSize);
            return new float4(
                index.X,
                index.Y,
                (index.X + 0.5f) * constants.tileSize + constants.center.X,
                (index.Y + 0.5f) * constants.tileSize + constants.center.Y);
        }

        private float GetEdgeDistance(float2 point)
        {
            float2 lattice = (point - constants.center) * constants.invTileSize;
            float2 local = Hlsl.Abs(lattice - Hlsl.Floor(lattice) - (float2)0.5f);
            // The result is 0 on the tile border and tileSize/2 at its centre. For point (23,7):
            // lattice (2.3,0.7), local (0.2,0.2), so (0.5-0.2)*10 = 3.
            return (0.5f - Hlsl.Max(local.X, local.Y)) * constants.tileSize;
        }

        private float GetBevelModulation(float2 pixel, float edgeDistance)
        {
            if (constants.bevelDepth <= 0.0f)
            {
                return 1.0f;
            }

            // Past the ramp plus one pixel, all four neighbours sit at full height and the slope
            // would be zero, so the four height lookups are skipped.
            if (edgeDistance > constants.bevelRamp + 1.0f)
            {
                return 1.0f;
            }

            float heightLeft = GetHeight(pixel - new float2(1.0f, 0.0f));
            float heightRight = GetHeight(pixel + new float2(1.0f, 0.0f));
            float heightUp = GetHeight(pixel - new float2(0.0f, 1.0f));
            float heightDown = GetHeight(pixel + new float2(0.0f, 1.0f));
            // These are central differences of a height that rises from 0 at the edge to 1 at
            // bevelRamp.
            float2 slope = new float2(heightRight - heightLeft, heightDown - heightUp) * constants.reliefGain;
            float3 normal = Hlsl.Normalize(new float3(-slope.X, -slope.Y, 1.0f));
            float shade = Hlsl.Saturate(Hlsl.Dot(normal, constants.lightDirection));
            // bevelDepth 0 leaves the colour unchanged, and depth 1 gives 2*shade, so shade 0.5 is
            // neutral.
            return Hlsl.Lerp(1.0f, 2.0f * shade, constants.bevelDepth);
        }

        private float GetHeight(float2 pixel)
        {
            return Hlsl.SmoothStep(0.0f, constants.bevelRamp, GetEdgeDistance(pixel));
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<MosaicSquareShader>(effectImpl);
        }
    }

    private static partial class TetrominoPacker
    {
        public const int PeriodCells = 64;
        public const float MaxSampleCells = 2.5f;
    }
}
