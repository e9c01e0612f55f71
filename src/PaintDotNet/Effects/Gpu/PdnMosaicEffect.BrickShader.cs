/*
 * Renders a running-bond brick mosaic on the GPU: rows are tileSize tall, bricks are twice as
 * wide, and every other row shifts by half a brick. For each pixel, Execute finds the brick
 * holding it and seeds a random generator from that brick's column and row. It then reads one
 * jittered input pixel near the brick centre for the brick's colour and adds lightness noise,
 * bevel shading and grout. The transform classes widen the rectangles Direct2D asks about by the
 * farthest distance any sample can reach.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Direct2D1;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Effects.Gpu;
using PaintDotNet.MemoryManagement;
using PaintDotNet.Rendering;
using PaintDotNet.UI;
using System;

namespace PaintDotNet.Effects.Gpu
{
    public sealed partial class PdnMosaicEffect
        : CustomEffect<PdnMosaicEffect.Props>
    {
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DOutputBuffer(D2D1BufferPrecision.Float32, channelDepth: D2D1ChannelDepth.Four)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct MosaicBrickShader
            : IPixelShader<MosaicBrickShader>
        {
            public readonly ShaderConstants constants;

            /// <summary>
            /// Hands the shader to its transform, so region mapping uses the same tileSize and
            /// jitterAmount as the pixel code.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<MosaicBrickShader>.CreateTransform(in MosaicBrickShader shader) => new MosaicBrickShaderTransform(in shader);

            public Float4 Execute()
            {
                Float2 scenePosition = D2D.GetScenePosition().XY;
                // Pixel coordinates are floored so that every pixel inside a brick gives the same
                // tile and edge results.
                Float2 pixel = Hlsl.Floor(scenePosition);
                Float4 tile = GetTile(pixel);

                // Seeding with the tile's column and row gives every pixel of a brick the same
                // three random values, so the whole brick shares one sample point and one
                // lightness.
                uint state = HlslRandom.PcgInitializedSeed(constants.seed, tile.XY);
                float jitterX = HlslRandom.PcgNextFloat(ref state) * 2 - 1;
                float jitterY = HlslRandom.PcgNextFloat(ref state) * 2 - 1;
                float lightnessNoise = (HlslRandom.PcgNextFloat(ref state) * 2 - 1);
                // The jitter is up to ±jitterAmount on each axis, and the result is snapped to a
                // pixel centre (+0.5). With the input's point filter, the read returns one whole
                // source pixel without blending.
                Float2 samplePosition = Hlsl.Floor(tile.ZW + new Float2(jitterX, jitterY) * constants.jitterAmount) + 0.5f;
                Float2 sampleOffset = samplePosition - scenePosition;
                Float4 tileColor = D2D.SampleInputAtOffset(0, sampleOffset);

                float edgeDistance = GetEdgeDistance(pixel);
                float groutMask = 0.0f;
                // A grout half-width of zero skips grout, and groutMask stays 0.
                if (constants.groutHalfWidth > 0)
                {
                    groutMask = 1.0f - Hlsl.SmoothStep(constants.groutInner, constants.groutOuter, edgeDistance);
                }

                float lightness = 1.0f + lightnessNoise * constants.lightnessJitter;
                Float3 flatRgb = tileColor.RGB * lightness;
                float flatAlpha = tileColor.A;

                Float3 litTile = flatRgb * GetBevelModulation(pixel, edgeDistance);

                // The ceiling stops bevel highlights from pushing a channel past 1, unless the
                // noisy flat colour already exceeds 1.
                Float3 litCeiling = Hlsl.Max(flatRgb, new Float3(1.0f, 1.0f, 1.0f));
                Float3 grouted = Hlsl.Lerp(Hlsl.Min(litTile, litCeiling), constants.groutColor, groutMask);

                // Alpha comes from the sampled pixel only, so grout and shading never change
                // coverage.
                return new Float4(grouted, flatAlpha);
            }

            private Float3 GetRow(Float2 point)
            {
                Float2 delta = point - constants.center;
                float rowCoord = delta.Y * constants.invTileSize;
                float row = Hlsl.Floor(rowCoord);
                float rowFrac = rowCoord - row;
                // This is row mod 2, and it also works for negative rows: row −1 gives −1 −
                // 2·floor(−0.5) = 1, so odd rows always get the shift.
                float parity = row - 2 * Hlsl.Floor(row * 0.5f);
                float shift = parity * constants.tileSize;
                return new Float3(row,  rowFrac, shift);
            }

            private Float4 GetTile(Float2 point)
            {
                Float3 rowInfo = GetRow(point);
                float row = rowInfo.X;
                float shift = rowInfo.Z;
                // Columns are counted in whole bricks of width 2·tileSize, after removing the row
                // shift.
                float columnCoord = (point.X - constants.center.X - shift) * constants.invTileSize * 0.5f;
                float column = Hlsl.Floor(columnCoord);
                // Example with tileSize 10, center (0,0) and point (25,13): row 1 gives shift 10,
                // columnCoord (25−10)/20 = 0.75, column 0. That yields centerX 10+10 = 20 and
                // centerY 15, the middle of the brick spanning x 10–30.
                float centerX = (column * 2.0f + 1.0f) * constants.tileSize + shift + constants.center.X;
                float centerY = (row + 0.5f) * constants.tileSize + constants.center.Y;
                return new Float4(column, row, centerX, centerY);
            }

            private float GetEdgeDistance(Float2 point)
            {
                Float3 rowInfo = GetRow(point);
                float rowFrac = rowInfo.Y;
                float shift = rowInfo.Z;
                float columnCoord = (point.X - constants.center.X - shift) * constants.invTileSize * 0.5f;
                float columnFrac = columnCoord - Hlsl.Floor(columnCoord);
                // Distances are in pixels to the nearest top/bottom edge and the nearest side
                // edge. For the point (25,13): rowFrac 0.3 gives 3, columnFrac 0.75 gives 0.25·20
                // = 5, and the result is 3.
                float horizontal = Hlsl.Min(rowFrac, 1.0f - rowFrac) * constants.tileSize;
                float vertical = Hlsl.Min(columnFrac, 1.0f - columnFrac) * 2.0f * constants.tileSize;
                return Hlsl.Min(horizontal, vertical);
            }

            private float GetBevelModulation(Float2 pixel, float edgeDistance)
            {
                if (constants.bevelDepth <= 0.0f)
                {
                    return 1.0f;
                }

                // Past bevelRamp+1, this pixel and its four neighbours all lie on the flat
                // plateau. The neighbour sampling is skipped and the factor is 1.
                if (edgeDistance > constants.bevelRamp + 1.0f)
                {
                    return 1.0f;
                }

                float heightLeft = GetHeight(pixel - new Float2(1.0f, 0.0f));
                float heightRight = GetHeight(pixel + new Float2(1.0f, 0.0f));
                float heightUp = GetHeight(pixel - new Float2(0.0f, 1.0f));
                float heightDown = GetHeight(pixel + new Float2(0.0f, 1.0f));

                // Central differences of the edge height field give the slope, scaled by
                // reliefGain.
                Float2 slope = new Float2(heightRight - heightLeft, heightDown - heightUp) * constants.reliefGain;

                Float3 normal = Hlsl.Normalize(new Float3(-slope.X, -slope.Y, 1.0f));
                float shade = Hlsl.Saturate(Hlsl.Dot(normal, constants.lightDirection));

                // A bevelDepth of 0 gives 1 and a bevelDepth of 1 gives 2·shade, so a face fully
                // lit at shade 0.5 keeps its colour.
                return Hlsl.Lerp(1.0f, 2.0f * shade, constants.bevelDepth);
            }

            private float GetHeight(Float2 pixel)
            {
                return Hlsl.SmoothStep(0.0f, constants.bevelRamp, GetEdgeDistance(pixel));
            }

        }

        private sealed class MosaicBrickShaderTransform(in MosaicBrickShader shader)
            : RefTrackedObject,
              IPixelShaderTransformImpl
        {
            /// <summary>
            /// √1.25 is the distance from a brick's centre to its corner in tileSize units, because
            /// the half-extents are 1 and 0.5. Example: tileSize 10 and jitter 3 give ceil(11.18 +
            /// 3) + 2 = 17 pixels.
            /// </summary>
            private readonly int maxSampleOffset = (int)Math.Ceiling(shader.constants.tileSize * Math.Sqrt(1.25) + shader.constants.jitterAmount) + 2;

            public void MapInputRectsToOutputRect(
                ReadOnlySpan<RectInt32> inputRects,
                ReadOnlySpan<RectInt32> inputOpaqueSubRects,
                out RectInt32 outputRect,
                out RectInt32 outputOpaqueSubRect)
            {
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1);
                MapInvalidRect(0, inputRects[0], out outputRect);
                // No opaque region is reported, because grout colour and the sampled alpha decide
                // opacity.
                outputOpaqueSubRect = RectInt32.Zero;
            }

            public void MapOutputRectToInputRects(RectInt32 outputRect, Span<RectInt32> inputRects)
            {
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1);
                // An output pixel can read input up to maxSampleOffset away, so the required input
                // is the output inflated by that amount.
                MapInvalidRect(0, outputRect, out inputRects[0]);
            }

            public void MapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
            {
                // Inflating in 64-bit and then clamping to the logically infinite rect keeps huge
                // rectangles from overflowing Int32.
                RectInt64 inflated = RectInt64.Inflate((RectInt64)invalidInputRect, maxSampleOffset, maxSampleOffset);

                invalidOutputRect = (RectInt32)RectInt64.Intersect(inflated, (RectInt64)RectInt32.LogicallyInfinite);
            }
        }

        private sealed partial class MosaicBasketweaveShaderTransform
            : RefTrackedObject,
              IPixelShaderTransformImpl
        {
            public MosaicBasketweaveShaderTransform(in MosaicBasketweaveShader shader)
            {
                this.maxSampleOffset = (int)Math.Ceiling(shader.constants.tileSize * Math.Sqrt(1.25) + shader.constants.jitterAmount) + 2;
            }

            public void MapInputRectsToOutputRect(
                ReadOnlySpan<RectInt32> inputRects,
                ReadOnlySpan<RectInt32> inputOpaqueSubRects,
                out RectInt32 outputRect,
                out RectInt32 outputOpaqueSubRect)
            {
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 2);
                MapInvalidRect(0, inputRects[0], out RectInt32 rect0);
                MapInvalidRect(1, inputRects[1], out RectInt32 rect1);
                // The output affected by the two inputs is the union of each one inflated by the
                // sample reach.
                outputRect = RectInt32.Union(rect0, rect1);
                outputOpaqueSubRect = RectInt32.Zero;
            }

            public void MapOutputRectToInputRects(RectInt32 outputRect, Span<RectInt32> inputRects)
            {
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 2);
                MapInvalidRect(0, outputRect, out RectInt32 outputInvalidRect);
                // Both inputs need the same inflated region, because inputIndex does not change
                // the inflation.
                inputRects.Fill(outputInvalidRect);
            }

            public void MapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
            {
                RectInt64 inflated = RectInt64.Inflate((RectInt64)invalidInputRect, maxSampleOffset, maxSampleOffset);

                invalidOutputRect = (RectInt32)RectInt64.Intersect(inflated, (RectInt64)RectInt32.LogicallyInfinite);
            }
        }
    }
}
