/*
 * Renders a mosaic of hexagonal tiles as a Direct2D pixel shader, and holds the native factory
 * entry and rectangle mapping for a herringbone variant. For each output pixel, Execute finds the
 * hex cell through GetHexCell and seeds a PCG generator with the cell's integer ids, so every
 * pixel of a tile draws the same jitter and lightness. It then samples one input pixel near the
 * tile center. The pixel's distance to the rim drives the grout mask and the bevel shading, and
 * within half a pixel of the rim it drives a blend with the neighbouring tile, whose colour
 * GetTileFlatColor rebuilds from that tile's seed. The herringbone transform tells Direct2D how
 * far its shader reaches by inflating rectangles by a fixed amount derived from tile size and
 * jitter.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using CommunityToolkit.HighPerformance;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet;
using PaintDotNet.AppModel;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;
using static PaintDotNet.Effects.Gpu.HlslRandom;

#nullable enable

namespace PaintDotNet.Effects.Gpu
{
    public sealed partial class PdnMosaicEffect : CustomEffect<PdnMosaicEffect.Props>
    {
        // Hexagonal tiles; within half a pixel of an edge the colour blends toward the
        // neighbouring tile across that edge.
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DOutputBuffer(D2D1BufferPrecision.Float32, D2D1ChannelDepth.Four)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct MosaicHexagonShader
            : IPixelShader<MosaicHexagonShader>
        {
            // Hexagon lattice geometry.
            private const float sqrt3 = 1.7320508f;
            /// <summary>
            /// Scales lattice Y so that rows of centers, spaced sqrt3 apart, fall on integer steps
            /// in GetHexCell.
            /// </summary>
            private const float invSqrt3 = 0.57735026f;
            /// <summary>
            /// Vertical offset between the two center sets, and the Y weight of the slanted edges
            /// in the distance tests.
            /// </summary>
            private const float halfSqrt3 = 0.8660254f;

            /// <summary>
            /// Shared by every helper; tileSize and invTileSize must stay reciprocals, because
            /// lattice coordinates are made with one and turned back into pixels with the other.
            /// </summary>
            public readonly ShaderConstants constants;

            static IPixelShaderTransformImpl IPixelShader<MosaicHexagonShader>.CreateTransform(in MosaicHexagonShader shader)
            {
                return new MosaicHexagonShaderTransform(in shader);
            }

            public float4 Execute()
            {
                float2 p = D2D.GetScenePosition().XY;
                // The geometry helpers take this integer corner rather than p, while sample
                // offsets are still measured from p.
                float2 pixel = Hlsl.Floor(p);

                float4 tile = GetTile(pixel);
                // All pixels of a tile hash the same ids, so they get identical draws; the draw
                // order here must match GetTileFlatColor.
                uint state = PcgInitializedSeed(constants.seed, tile.XY);
                // Maps each draw x to 2x-1, so a draw of 0.75 gives 0.5.
                float jitterX = (PcgNextFloat(ref state) * 2f) - 1f;
                float jitterY = (PcgNextFloat(ref state) * 2f) - 1f;
                float lightnessNoise = (PcgNextFloat(ref state) * 2f) - 1f;

                // Example: center (105.3, 40.2), jitters (0.5, -0.25) and jitterAmount 4 give
                // (107.3, 39.2), then floor plus 0.5 gives (107.5, 39.5), a pixel center, so the
                // point filter reads exactly one texel.
                float2 samplePosition = Hlsl.Floor(tile.ZW + (new float2(jitterX, jitterY) * constants.jitterAmount)) + 0.5f;
                // SampleInputAtOffset is relative to the current position, hence the subtraction
                // of p.
                float2 sampleOffset = samplePosition - p;
                float4 tileColor = D2D.SampleInputAtOffset(0, sampleOffset);

                float edgeDistance = GetEdgeDistance(pixel);

                float groutMask = 0f;
                // With zero half width the mask stays 0 and grout never appears.
                if (constants.groutHalfWidth > 0f)
                {
                    // The mask is 1 at or inside groutInner from the rim and falls to 0 by
                    // groutOuter.
                    groutMask = 1f - Hlsl.SmoothStep(constants.groutInner, constants.groutOuter, edgeDistance);
                }

                // Example: lightnessJitter 0.2 and noise -0.5 give 0.9.
                float lightness = 1f + (lightnessNoise * constants.lightnessJitter);
                float3 flatRgb = tileColor.RGB * lightness;
                float flatAlpha = tileColor.A;

                float3 faceRgb = flatRgb;
                float faceAlpha = flatAlpha;
                // A pixel is assigned to its nearest center, so edgeDistance is not below 0 here;
                // at 0 the blend is 0.5, so both tiles meet at an even mix on the rim.
                if (edgeDistance < 0.5f)
                {
                    float4 neighborTile = GetEdgeNeighborTile(pixel);
                    float4 neighborColor = GetTileFlatColor(neighborTile, p);
                    float blend = Hlsl.SmoothStep(-0.5f, 0.5f, edgeDistance);
                    faceRgb = Hlsl.Lerp(neighborColor.RGB, faceRgb, blend);
                    faceAlpha = Hlsl.Lerp(neighborColor.A, faceAlpha, blend);
                }

                float3 litTile = faceRgb * GetBevelModulation(pixel, edgeDistance);
                // The bevel may darken freely, but it may brighten a channel only up to 1, or up
                // to the face value where that already exceeds 1.
                float3 litCeiling = Hlsl.Max(faceRgb, new float3(1f, 1f, 1f));
                // Grout is mixed in after shading, so the grout colour itself is not bevelled, and
                // alpha stays the face alpha.
                float3 grouted = Hlsl.Lerp(Hlsl.Min(litTile, litCeiling), constants.groutColor, groutMask);
                return new float4(grouted, faceAlpha);
            }

            // Maps a scene pixel to its cell: (I, J, center in scene coordinates).
            private float4 GetTile(float2 point)
            {
                // One lattice unit equals tileSize pixels, measured from constants.center.
                float2 lattice = (point - constants.center) * constants.invTileSize;
                float4 cell = GetHexCell(lattice);
                return new float4(
                    cell.X,
                    cell.Y,
                    (cell.Z * constants.tileSize) + constants.center.X,
                    (cell.W * constants.tileSize) + constants.center.Y);
            }

            // Distance, in pixels, from the pixel to the rim of its hexagon.
            private float GetEdgeDistance(float2 point)
            {
                float2 lattice = (point - constants.center) * constants.invTileSize;
                float4 cell = GetHexCell(lattice);
                // The hexagon is symmetric in both axes, so folding into one quadrant with Abs is
                // enough.
                float2 d = Hlsl.Abs(lattice - cell.ZW);
                // This is a hexagon with apothem 0.5 whose flat sides lie at x = ±0.5. Example:
                // tileSize 20 gives 10 at the center and 0 at lattice offset (0.5, 0).
                return (0.5f - Hlsl.Max(d.X, (0.5f * d.X) + halfSqrt3 * d.Y)) * constants.tileSize;
            }

            // Assigns a lattice point its cell: the nearer of the two sets of hexagon
            // centers. Returns (I, J, center in lattice coordinates), with I and J
            // distinct integers per cell for the seed hash.
            private float4 GetHexCell(float2 lattice)
            {
                float2 skewed = new float2(lattice.X, lattice.Y * invSqrt3);

                // round(half) = floor(half + 1/2).
                float2 nA = Hlsl.Floor(skewed + 0.5f);
                float2 cA = new float2(nA.X, nA.Y * sqrt3);
                float2 nB = Hlsl.Floor(skewed);
                float2 cB = new float2(nB.X + 0.5f, (nB.Y + 0.5f) * sqrt3);

                float2 rA = lattice - cA;
                float2 rB = lattice - cB;

                // Ties go to set A so that every point gets a single cell. Example: lattice (0.4,
                // 0.8) gives squared distances 0.8 to (0, 0) and about 0.014 to (0.5, 0.866), so
                // it takes B with ids (1, 1).
                if (Hlsl.Dot(rA, rA) <= Hlsl.Dot(rB, rB))
                {
                    // Set A gets even ids and set B gets odd ids, so the two sets never collide in
                    // the seed hash.
                    return new float4(nA.X * 2f, nA.Y * 2f, cA.X, cA.Y);
                }

                return new float4((nB.X * 2f) + 1f, (nB.Y * 2f) + 1f, cB.X, cB.Y);
            }

            // The cell across the edge nearest this pixel, with its center in scene
            // coordinates.
            private float4 GetEdgeNeighborTile(float2 point)
            {
                float2 lattice = (point - constants.center) * constants.invTileSize;
                float4 cell = GetHexCell(lattice);
                float du = lattice.X - cell.Z;
                float dv = lattice.Y - cell.W;
                float adu = Hlsl.Abs(du);
                float adv = Hlsl.Abs(dv);
                // A zero offset counts as positive.
                float su = du >= 0f ? 1f : -1f;
                float sv = dv >= 0f ? 1f : -1f;

                float2 neighborLattice;
                // This is the same comparison as in GetEdgeDistance; when the vertical-edge term
                // dominates, the neighbour lies one unit across in X, otherwise it lies diagonally
                // at (±0.5, ±sqrt3/2), also one unit away.
                if (adu >= (0.5f * adu) + halfSqrt3 * adv)
                {
                    neighborLattice = new float2(cell.Z + su, cell.W);
                }
                else
                {
                    neighborLattice = new float2(cell.Z + 0.5f * su, cell.W + halfSqrt3 * sv);
                }

                // The estimate lands exactly on a neighbour center, so GetHexCell returns that
                // cell and recovers its ids.
                float4 neighbor = GetHexCell(neighborLattice);
                return new float4(
                    neighbor.X,
                    neighbor.Y,
                    (neighbor.Z * constants.tileSize) + constants.center.X,
                    (neighbor.W * constants.tileSize) + constants.center.Y);
            }

            // A tile's flat sample with its lightness variation, mirroring the main
            // sample above so the blend is continuous across the edge.
            private float4 GetTileFlatColor(float4 tile, float2 scenePosition)
            {
                // This must repeat Execute's seed and draw order exactly; otherwise the colour
                // would jump where the blend hands over at the rim.
                uint state = PcgInitializedSeed(constants.seed, tile.XY);
                float jitterX = (PcgNextFloat(ref state) * 2f) - 1f;
                float jitterY = (PcgNextFloat(ref state) * 2f) - 1f;
                float lightnessNoise = (PcgNextFloat(ref state) * 2f) - 1f;

                float2 samplePosition = Hlsl.Floor(tile.ZW + (new float2(jitterX, jitterY) * constants.jitterAmount)) + 0.5f;
                // The offset is taken from the current pixel, not from the neighbour's center.
                float2 sampleOffset = samplePosition - scenePosition;
                float4 tileColor = D2D.SampleInputAtOffset(0, sampleOffset);

                float lightness = 1f + (lightnessNoise * constants.lightnessJitter);
                return new float4(tileColor.RGB * lightness, tileColor.A);
            }
        }

        internal readonly partial struct MosaicHerringboneShader
            : IPixelShader<MosaicHerringboneShader>
        {
            /// <summary>
            /// Stdcall and UnmanagedCallersOnly let native Direct2D call this as the effect factory
            /// through a function pointer; the int from CreateEffectUnsafe is returned unchanged.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<MosaicHerringboneShader>(effectImpl);
            }
        }

        // A 2x1 tile's center lies within half its diagonal (sqrt(5)/2 tiles) of any of
        // its pixels; the jitter and rounding add the rest of the sampling reach.
        private sealed class MosaicHerringboneShaderTransform(in MosaicHerringboneShader shader)
            : RefTrackedObject, IPixelShaderTransformImpl
        {
            /// <summary>
            /// Example: tileSize 10 and jitterAmount 3 give ceil(11.18 + 3) + 2 = 17.
            /// </summary>
            private readonly int maxSampleOffset =
                (int)Math.Ceiling(shader.constants.tileSize * 1.118033988749895 + shader.constants.jitterAmount) + 2;

            public void MapInputRectsToOutputRect(
                ReadOnlySpan<RectInt32> inputRects,
                ReadOnlySpan<RectInt32> inputOpaqueSubRects,
                out RectInt32 outputRect,
                out RectInt32 outputOpaqueSubRect)
            {
                // Throws unless exactly two inputs are given.
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 2, nameof(inputRects.Length));

                // Both inputs reach the output with at most a fixed source offset, so
                // the output is at most the union of the two inputs inflated by it.
                MapInvalidRect(0, inputRects[0], out RectInt32 rect0);
                MapInvalidRect(1, inputRects[1], out RectInt32 rect1);

                outputRect = RectInt32.Union(rect0, rect1);
                // No part of the output is reported as opaque.
                outputOpaqueSubRect = RectInt32.Zero;
            }

            public void MapOutputRectToInputRects(RectInt32 outputRect, Span<RectInt32> inputRects)
            {
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 2, nameof(inputRects.Length));

                MapInvalidRect(0, outputRect, out RectInt32 requiredRect);
                // Both inputs are read with the same reach, so both receive the same required
                // rectangle.
                inputRects.Fill(requiredRect);
            }

            public void MapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
            {
                // Widening to 64 bits keeps inflation near the 32-bit limits from overflowing, and
                // clipping to LogicallyInfinite brings the result back into range before
                // narrowing; inputIndex does not change the result.
                RectInt64 inflated = RectInt64.Inflate((RectInt64)invalidInputRect, maxSampleOffset, maxSampleOffset);
                invalidOutputRect = (RectInt32)RectInt64.Intersect(inflated, RectInt32.LogicallyInfinite);
            }
        }
    }
}
