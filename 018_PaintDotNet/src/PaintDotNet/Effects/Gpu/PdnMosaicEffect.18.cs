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
        [D2DInputCount(3)]
        [D2DInputComplex(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DInputComplex(1)]
        [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
        [D2DInputComplex(2)]
        [D2DInputDescription(2, D2D1Filter.MinMagMipPoint)]
        [D2DOutputBuffer(D2D1BufferPrecision.Float32, D2D1ChannelDepth.Four)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct MosaicRhombilleShader
            : IPixelShader<MosaicRhombilleShader>
        {
            private static float2 GetSpoke(float k)
            {
                if (k < 0.5f)
                {
                    // Spokes point from the hexagon centre to alternate vertices, 120 degrees
                    // apart, in order 0, 1, 2.
                    return new(0.0f, 1.0f);
                }
                else if (k < 1.5f)
                {
                    return new(-halfSqrt3, -0.5f);
                }
                else
                {
                    return new(+halfSqrt3, -0.5f);
                }
            }

            private static float Cross(float2 a, float2 b) => (a.X * b.Y) - (a.Y * b.X);

            private const float side = 1.0f / 1.7320508f;
            private const float halfSqrt3 = 3.0f / 2.0f / 1.7320508f;
            private const float invSqrt3 = 1.0f / 1.7320508f;
            private const float sqrt3 = 1.7320508f;

            /// <summary>
            /// Picks the nearer of two offset rectangular lattices, which together form a hexagonal
            /// grid. XY is a key doubled so even and odd cells never collide; ZW is the centre in
            /// lattice units.
            /// </summary>
            public float4 GetHexCell(float2 lattice)
            {
                float2 periods = new(lattice.X, lattice.Y * invSqrt3);
                float2 evenIndex = Floor(periods + 0.5f);
                float2 evenCenter = new(evenIndex.X, evenIndex.Y * sqrt3);
                float2 oddIndex = Floor(periods);
                float2 oddCenter = new(oddIndex.X + 0.5f, (oddIndex.Y + 0.5f) * sqrt3);
                float2 evenDelta = lattice - evenCenter;
                float2 oddDelta = lattice - oddCenter;
                if (Dot(evenDelta, evenDelta) <= Dot(oddDelta, oddDelta))
                {
                    return new(evenIndex.X * 2.0f, evenIndex.Y * 2.0f, evenCenter.X, evenCenter.Y);
                }
                else
                {
                    return new((oddIndex.X * 2.0f) + 1.0f, (oddIndex.Y * 2.0f) + 1.0f, oddCenter.X, oddCenter.Y);
                }
            }

            /// <summary>
            /// Splits the hexagon into three sectors between consecutive spokes, one rhombus each.
            /// </summary>
            private static float GetOrientation(float2 delta)
            {
                float against0 = Cross(GetSpoke(0.0f), delta);
                float against1 = Cross(GetSpoke(1.0f), delta);
                float against2 = Cross(GetSpoke(2.0f), delta);
                // The >= on one side and < on the other gives each boundary ray to exactly one
                // sector.
                if (against0 >= 0.0f && against1 < 0.0f)
                {
                    return 0.0f;
                }
                else if (against1 >= 0.0f && against2 < 0.0f)
                {
                    return 1.0f;
                }
                else
                {
                    return 2.0f;
                }
            }

            /// <summary>
            /// Must stay in step with Execute's tile key and centroid, as the blend step relies on
            /// both giving the same tile for the same point.
            /// </summary>
            public float4 GetTile(float2 point)
            {
                var lattice = (point - constants.center) * constants.invTileSize;
                var cell = GetHexCell(lattice);

                var k = GetOrientation(lattice - cell.ZW);

                // The rhombus centroid sits halfway along the sum of its two bounding spokes, each
                // of length side.
                float2 middle = (GetSpoke(k) + GetSpoke(k < 1.5f ? k + 1.0f : 0.0f))
                    * (side * 0.5f);

                var centroid = ((cell.ZW + middle) * constants.tileSize) + constants.center;

                // Three keys per hexagon, one per orientation, so X modulo 3 recovers k.
                return new(cell.X * 3.0f + k, cell.Y, centroid.X, centroid.Y);
            }

            public float4 GetTileFlatColor(float4 tile, float2 scenePosition)
            {
                uint state = PcgInitializedSeed(constants.seed, tile.XY);
                float jitterX = (PcgNextFloat(ref state) * 2.0f) - 1.0f;
                float jitterY = (PcgNextFloat(ref state) * 2.0f) - 1.0f;
                float lightnessNoise = (PcgNextFloat(ref state) * 2.0f) - 1.0f;

                float2 center = Floor(tile.ZW + new float2(jitterX, jitterY) * constants.jitterAmount) + 0.5f;

                float2 sampleOffset = center - scenePosition;
                float4 color = SampleOrientedInput(tile.X, sampleOffset);

                float lightness = 1.0f + lightnessNoise * constants.lightnessJitter;
                return new(color.RGB * lightness, color.A);
            }

            public float4 SampleOrientedInput(float keyX, float2 sampleOffset)
            {
                const float turn = 3.0f;

                // Wraps negative keys into 0..3 as well; a plain remainder would give negatives
                // for cells left of the centre.
                float k = keyX - turn * Floor(keyX / turn);

                // Each orientation reads its own input, so the three rhombus directions can be fed
                // differently prepared images.
                if (k < 0.5f)
                {
                    return D2D.SampleInputAtOffset(0, sampleOffset);
                }
                else if (k < 1.5f)
                {
                    return D2D.SampleInputAtOffset(1, sampleOffset);
                }
                else
                {
                    return D2D.SampleInputAtOffset(2, sampleOffset);
                }
            }

            public float4 Execute()
            {
                var scenePosition = D2D.GetScenePosition().XY;
                float2 pixel = Floor(scenePosition);

                float2 lattice = (pixel - constants.center) * constants.invTileSize;
                var cell = GetHexCell(lattice);
                float2 delta = lattice - cell.ZW;
                var k = GetOrientation(delta);

                float2 spokeA = GetSpoke(k);
                float2 spokeB = GetSpoke(k < 1.5f ? k + 1.0f : 0.0f);
                // s and t are the pixel's coordinates along the two spokes bounding its rhombus,
                // scaled so each runs 0 to 1 across the tile; 0 and 1 are the two pairs of
                // opposite edges.
                float denominator = side * Cross(spokeA, spokeB);
                float s = Cross(delta, spokeB) / denominator;
                float t = Cross(spokeA, delta) / denominator;

                // The tile's centroid and jitter seed come from the same cell
                // metadata as GetTile().
                float2 middle = (spokeA + spokeB) * (side * 0.5f);
                float2 centroid = ((cell.ZW + middle) * constants.tileSize) + constants.center;
                float4 tile = new(
                    cell.X * 3.0f + k,
                    cell.Y,
                    centroid.X,
                    centroid.Y);

                // The same seed, tile key and draw order as GetTileFlatColor, so a tile's jitter
                // and lightness agree whichever pixel computes them.
                uint state = PcgInitializedSeed(constants.seed, tile.XY);
                float jitterX = (PcgNextFloat(ref state) * 2.0f) - 1.0f;
                float jitterY = (PcgNextFloat(ref state) * 2.0f) - 1.0f;
                float lightnessNoise = (PcgNextFloat(ref state) * 2.0f) - 1.0f;

                // Must match the sample position in GetTileFlatColor, or the blend toward a
                // neighbour would use a colour that tile never shows.
                float2 samplePosition = Floor(tile.ZW + new float2(jitterX, jitterY) * constants.jitterAmount) + 0.5f;
                float2 sampleOffset = samplePosition - scenePosition;

                float4 tileColor = SampleOrientedInput(tile.X, sampleOffset);

                // Converts s or t into pixels: a full 0..1 span covers half a tile width, so 0.25
                // with tileSize 40 is 5 pixels from the edge.
                float perUnit = 0.5f * constants.tileSize;
                var acrossS = new float2(spokeB.Y, -spokeB.X);
                var acrossT = new float2(-spokeA.Y, spokeA.X);
                float distance1;
                float2 outward1;
                if (s <= 1.0f - s)
                {
                    distance1 = s * perUnit;
                    outward1 = -acrossS;
                }
                else
                {
                    distance1 = (1.0f - s) * perUnit;
                    outward1 = acrossS;
                }

                float distance2;
                float2 outward2;
                if (t <= 1.0f - t)
                {
                    distance2 = t * perUnit;
                    outward2 = -acrossT;
                }
                else
                {
                    distance2 = (1.0f - t) * perUnit;
                    outward2 = acrossT;
                }

                // Keeps edge 1 the nearest, which grout and blending use; edge 2 only feeds the
                // bevel.
                if (distance2 < distance1)
                {
                    float swapDistance = distance1;
                    var swapOutward = outward1;
                    distance1 = distance2;
                    outward1 = outward2;
                    distance2 = swapDistance;
                    outward2 = swapOutward;
                }

                float edgeDistance = distance1;
                float groutMask = 0.0f;
                // With no grout width the mask stays 0 and the step is skipped.
                if (constants.groutHalfWidth > 0.0f)
                {
                    groutMask = 1.0f
                        - SmoothStep(constants.groutInner, constants.groutOuter, edgeDistance);
                }

                float lightness = 1.0f + (lightnessNoise * constants.lightnessJitter);
                float3 flatRgb = tileColor.RGB * lightness;
                float flatAlpha = tileColor.A;

                if (edgeDistance < 0.5f)
                {
                    // Steps 2*edgeDistance+1 pixels across the nearest edge, landing as far past
                    // it as this pixel is inside, so the neighbour tile is found by its own
                    // geometry rather than by index.
                    float2 mirrored = pixel + outward1 * (2.0f * edgeDistance + 1.0f);
                    float4 neighborTile = GetTile(mirrored);
                    float4 neighborFlat = GetTileFlatColor(neighborTile, scenePosition);
                    // The weight is 0.5 exactly on the edge and reaches 1 half a pixel inside, so
                    // adjacent tiles meet at an even blend instead of a hard seam.
                    float weight = SmoothStep(-0.5f, 0.5f, edgeDistance);
                    flatRgb = Lerp(neighborFlat.RGB, flatRgb, weight);
                    flatAlpha = Lerp(neighborFlat.A, flatAlpha, weight);
                }

                float bevel = MosaicEdgeShading.GetBevelModulation(
                    distance1,
                    outward1,
                    distance2,
                    outward2,
                    constants);

                float3 litTile = flatRgb * bevel;
                // Bevel may brighten a tile, but the result never exceeds 1 unless the flat colour
                // was already above it.
                float3 litCeiling = Max(flatRgb, new float3(1.0f, 1.0f, 1.0f));
                float3 grouted = Lerp(Min(litTile, litCeiling), constants.groutColor, groutMask);

                return new(grouted, flatAlpha);
            }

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
                // Widest read a pixel can make: half a tile to its centroid plus the full jitter,
                // with two pixels spare for flooring and the neighbour step. Tile size 30 and
                // jitter 4 give 21.
                maxSampleOffset = (int)Math.Ceiling(shader.constants.tileSize * 0.5 + shader.constants.jitterAmount) + 2;
            }

            public void MapInputRectsToOutputRect(
                ReadOnlySpan<RectInt32> inputRects,
                ReadOnlySpan<RectInt32> inputOpaqueSubRects,
                out RectInt32 outputRect,
                out RectInt32 outputOpaqueSubRect)
            {
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 3);

                MapInvalidRect(0, inputRects[0], out RectInt32 rect0);
                MapInvalidRect(1, inputRects[1], out RectInt32 rect1);
                MapInvalidRect(2, inputRects[2], out RectInt32 rect2);

                outputRect = RectInt32.Union(RectInt32.Union(rect0, rect1), rect2);
                // Grout and alpha blending mean no output pixel is promised opaque.
                outputOpaqueSubRect = RectInt32.Zero;
            }

            public void MapOutputRectToInputRects(RectInt32 outputRect, Span<RectInt32> inputRects)
            {
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 3);

                MapInvalidRect(0, outputRect, out RectInt32 inputRect);

                // All three inputs need the same area, since any pixel may sample any of them.
                inputRects.Fill(inputRect);
            }

            public void MapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
            {
                var invalidOutputRect2 = RectInt64.Inflate(invalidInputRect, maxSampleOffset, maxSampleOffset);

                // Widened in 64 bits so inflating an edge rectangle cannot overflow before
                // clipping back to the int range.
                invalidOutputRect = (RectInt32)RectInt64.Intersect(invalidOutputRect2, RectInt32.LogicallyInfinite);
            }
        }
    }
}
