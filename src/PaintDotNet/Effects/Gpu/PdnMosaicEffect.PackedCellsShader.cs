/*
 * Renders a GPU mosaic in which square grid cells can be merged into larger tiles through a
 * per-square lookup of owner offsets and tile centres. Each pixel finds its tile and seeds a
 * random generator with the tile index. That jitters a sample point near the tile centre and
 * varies lightness, so every pixel of a tile gets the same colour. A distance-to-tile-border value
 * drives the grout blend, and the same value is re-evaluated at the four neighbouring pixels to
 * build a height slope for bevel lighting. The octagon/square shader is exposed through an
 * unmanaged factory function, and its transform inflates rects by the farthest distance a pixel
 * can sample.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects.Gpu
{
    /// <summary>
    /// A GPU version of the Mosaic effect.
    /// </summary>
    public sealed partial class PdnMosaicEffect
        : CustomEffect<PdnMosaicEffect.Props>
    {
        internal readonly partial struct MosaicOctagonSquareShader
            : IPixelShader<MosaicOctagonSquareShader>
        {
            /// <summary>
            /// Exposed as a stdcall function pointer so native Direct2D can call it to create the
            /// effect instance.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                // Writes the created effect into effectImpl and returns the status code from that
                // call unchanged.
                return D2D1PixelShaderEffect.CreateEffectUnsafe<MosaicOctagonSquareShader>(effectImpl);
            }
        }

        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DOutputBuffer(D2D1BufferPrecision.Float32, D2D1ChannelDepth.Four)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct MosaicPackedCellsShader
            : IPixelShader<MosaicPackedCellsShader>
        {
            public readonly ShaderConstants constants;

            private readonly float periodCells;
            private readonly float invPeriodCells;

            public readonly float maxSampleCells;

            /// <summary>
            /// Left out of the generated constructor, so the cell map texture is bound separately
            /// as resource texture 1.
            /// </summary>
            [AutoConstructorIgnore]
            [D2DResourceTextureIndex(1)]
            private readonly D2D1ResourceTexture1D<Float4> cellMap;

            /// <summary>
            /// The transform built here controls which input rects Direct2D supplies for this
            /// shader.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<MosaicPackedCellsShader>.CreateTransform(in MosaicPackedCellsShader shader)
            {
                return new MosaicPackedCellsShaderTransform(in shader);
            }

            public float4 Execute()
            {
                // The scene position is a pixel centre, such as 12.5, so flooring gives integer
                // pixel coordinates.
                float2 scenePosition = D2D.GetScenePosition().XY;
                float2 pixel = Hlsl.Floor(scenePosition);

                float4 tile = GetTile(pixel);

                // Seeding by tile index rather than by pixel gives every pixel of a tile the same
                // jitter and lightness.
                uint state = HlslRandom.PcgInitializedSeed(constants.seed, tile.XY);
                float jitterX = HlslRandom.PcgNextFloat(ref state) * 2.0f - 1.0f;
                float jitterY = HlslRandom.PcgNextFloat(ref state) * 2.0f - 1.0f;
                float lightnessNoise = HlslRandom.PcgNextFloat(ref state) * 2.0f - 1.0f;

                // Jitter lies in [-1, 1) times jitterAmount. Flooring and then adding 0.5 snaps
                // the sample point onto a pixel centre, which suits the point filter.
                float2 samplePosition = Hlsl.Floor(tile.ZW + new float2(jitterX, jitterY) * constants.jitterAmount) + 0.5f;
                // SampleInputAtOffset is relative to the current pixel, so the absolute sample
                // point is turned into an offset.
                float2 sampleOffset = samplePosition - scenePosition;
                float4 tileColor = D2D.SampleInputAtOffset(0, sampleOffset);

                float edgeDistance = GetEdgeDistance(pixel);

                float groutMask = 0.0f;
                if (constants.groutHalfWidth > 0.0f)
                {
                    // The mask is 1 at or inside groutInner and fades to 0 at groutOuter, so grout
                    // covers the tile border.
                    groutMask = 1.0f - Hlsl.SmoothStep(constants.groutInner, constants.groutOuter, edgeDistance);
                }

                float lightness = 1.0f + lightnessNoise * constants.lightnessJitter;
                float3 flatRgb = tileColor.RGB * lightness;
                float flatAlpha = tileColor.A;

                float3 litTile = flatRgb * GetBevelModulation(pixel, edgeDistance);
                // The lit colour may brighten up to 1.0 per channel, but no channel drops below
                // its flat value when that value already exceeds 1.
                float3 litCeiling = Hlsl.Max(flatRgb, new float3(1.0f, 1.0f, 1.0f));
                float3 grouted = Hlsl.Lerp(Hlsl.Min(litTile, litCeiling), constants.groutColor, groutMask);

                return new float4(grouted, flatAlpha);
            }

            private float4 GetTile(float2 point)
            {
                // Adding the XY offset from the map turns this grid square into the index of the
                // tile that owns it. ZW places that tile's centre in grid units, and the 0.5 moves
                // it to the middle of the square.
                float2 index = Hlsl.Floor((point - constants.center) * constants.invTileSize);
                float4 cell = GetCellData(index);
                float2 cellIndex = index + cell.XY;
                float2 cellCenter = (index + cell.ZW + 0.5f) * constants.tileSize + constants.center;
                return new float4(cellIndex.X, cellIndex.Y, cellCenter.X, cellCenter.Y);
            }

            private float GetEdgeDistance(float2 point)
            {
                float2 onCell = (point - constants.center) * constants.invTileSize;
                float2 containingIndex = Hlsl.Floor(onCell);
                float2 containingFrac = onCell - containingIndex;

                // Each square's owner is compared with the owners of its four side neighbours. A
                // side counts as an edge only where the neighbour belongs to a different tile.
                float2 containingCell = containingIndex + GetCellData(containingIndex).XY;

                float2 n0 = containingIndex + new float2(-1.0f, 0.0f) + GetCellData(containingIndex + new float2(-1.0f, 0.0f)).XY;
                float2 n1 = containingIndex + new float2(1.0f, 0.0f) + GetCellData(containingIndex + new float2(1.0f, 0.0f)).XY;
                float2 n2 = containingIndex + new float2(0.0f, -1.0f) + GetCellData(containingIndex + new float2(0.0f, -1.0f)).XY;
                float2 n3 = containingIndex + new float2(0.0f, 1.0f) + GetCellData(containingIndex + new float2(0.0f, 1.0f)).XY;

                bool existsNeg0 = n0.X == containingCell.X && n0.Y == containingCell.Y;
                bool existsPos0 = n1.X == containingCell.X && n1.Y == containingCell.Y;
                bool existsNeg1 = n2.X == containingCell.X && n2.Y == containingCell.Y;
                bool existsPos1 = n3.X == containingCell.X && n3.Y == containingCell.Y;

                // The starting value of one tile size caps the distance for squares that lie fully
                // inside a merged tile.
                float edge = constants.tileSize;

                if (!existsNeg0)
                {
                    // For example, with tileSize 10 and frac (0.3, 0.8), a foreign left neighbour
                    // gives 3 and a foreign lower neighbour gives 2, so edge becomes 2.
                    edge = Hlsl.Min(edge, containingFrac.X * constants.tileSize);
                }

                if (!existsPos0)
                {
                    edge = Hlsl.Min(edge, (1.0f - containingFrac.X) * constants.tileSize);
                }

                if (!existsNeg1)
                {
                    edge = Hlsl.Min(edge, containingFrac.Y * constants.tileSize);
                }

                if (!existsPos1)
                {
                    edge = Hlsl.Min(edge, (1.0f - containingFrac.Y) * constants.tileSize);
                }

                for (int dy = 0; dy <= 1; dy++)
                {
                    for (int dx = 0; dx <= 1; dx++)
                    {
                        float2 dir = new float2(dx * 2.0f - 1.0f, dy * 2.0f - 1.0f);

                        bool alongX = dir.X < 0.0f ? existsNeg0 : existsPos0;
                        bool alongY = dir.Y < 0.0f ? existsNeg1 : existsPos1;
                        // A corner is tested only when both sides next to it belong to the same
                        // tile. Otherwise the straight-edge distances already cover it.
                        if (!alongX || !alongY)
                        {
                            continue;
                        }

                        float2 cornerCellIndex = containingIndex + dir;
                        float2 ownerCell = cornerCellIndex + GetCellData(cornerCellIndex).XY;

                        if (ownerCell.X == containingCell.X && ownerCell.Y == containingCell.Y)
                        {
                            continue;
                        }

                        // With dx and dy of 0 or 1, this vector runs from the square's corner
                        // toward that diagonal, to the point. Its length times tileSize is the
                        // distance to the notch left by a foreign diagonal square.
                        float2 awayFromDropped = containingFrac - new float2(dx, dy);
                        edge = Hlsl.Min(edge, Hlsl.Length(awayFromDropped) * constants.tileSize);
                    }
                }

                return edge;
            }

            private float GetBevelModulation(float2 pixel, float edgeDistance)
            {
                if (constants.bevelDepth <= 0.0f)
                {
                    return 1.0f;
                }

                // Beyond ramp + 1 pixels, each of the four sampled neighbours lies outside the
                // ramp, where the height is flat. The pixel is treated as tile interior with no
                // shading, which saves four edge-distance evaluations.
                if (edgeDistance > constants.bevelRamp + 1.0f)
                {
                    return 1.0f;
                }

                float heightLeft = GetHeight(pixel - new float2(1.0f, 0.0f));
                float heightRight = GetHeight(pixel + new float2(1.0f, 0.0f));
                float heightUp = GetHeight(pixel - new float2(0.0f, 1.0f));
                float heightDown = GetHeight(pixel + new float2(0.0f, 1.0f));

                // Central differences of the height across one pixel each way, scaled by
                // reliefGain, give the surface slope.
                float2 slope = new float2(heightRight - heightLeft, heightDown - heightUp)
                    * constants.reliefGain;
                float3 normal = Hlsl.Normalize(new float3(-slope.X, -slope.Y, 1.0f));

                float shade = Hlsl.Saturate(Hlsl.Dot(normal, constants.lightDirection));
                // At a bevelDepth of 0 the result is 1. At 1 it is twice the lambert term, so
                // surfaces facing the light brighten and surfaces facing away darken.
                return Hlsl.Lerp(1.0f, 2.0f * shade, constants.bevelDepth);
            }

            private float GetHeight(float2 pixel)
            {
                // Height rises from 0 at the tile border to 1 once the distance reaches bevelRamp.
                return Hlsl.SmoothStep(0.0f, constants.bevelRamp, GetEdgeDistance(pixel));
            }
        }

        /// <summary>
        /// Transform for <see cref="MosaicOctagonSquareShader"/>: an output pixel can only sample within a bounded
        /// offset of its own tile, so the rects are just inflated by that bound.
        /// </summary>
        private sealed class MosaicOctagonSquareShaderTransform
            : RefTrackedObject,
              IPixelShaderTransformImpl
        {
            private readonly int maxSampleOffset;

            public MosaicOctagonSquareShaderTransform(in MosaicOctagonSquareShader shader)
            {
                // Upper bound on how far an output pixel can sample from, in pixels: jitter +
                // the octagon's circumradius (~0.541 per unit tile size).
                maxSampleOffset = (int)Math.Ceiling(shader.constants.tileSize * 0.541196100146197 + shader.constants.jitterAmount) + 2;
            }

            public void MapInputRectsToOutputRect(
                ReadOnlySpan<RectInt32> inputRects,
                ReadOnlySpan<RectInt32> inputOpaqueSubRects,
                out RectInt32 outputRect,
                out RectInt32 outputOpaqueSubRect)
            {
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1);
                MapInvalidRect(0, inputRects[0], out outputRect);
                // A zero opaque rect claims no output region as opaque.
                outputOpaqueSubRect = RectInt32.Zero;
            }

            public void MapOutputRectToInputRects(RectInt32 outputRect, Span<RectInt32> inputRects)
            {
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1);
                MapInvalidRect(0, outputRect, out inputRects[0]);
            }

            public void MapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
            {
                // Inflating in 64-bit avoids overflow near int limits, and intersecting with
                // LogicallyInfinite brings the result back into int32 range. Input and output
                // mappings use the same symmetric inflation.
                RectInt64 unclampedOutputRect = RectInt64.Inflate(invalidInputRect, maxSampleOffset, maxSampleOffset);
                invalidOutputRect = (RectInt32)RectInt64.Intersect(unclampedOutputRect, RectInt32.LogicallyInfinite);
            }
        }
    }
}
