using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using CommunityToolkit.HighPerformance;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Effects;
using PaintDotNet.PropertySystem;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects.Gpu
{
    public sealed partial class PdnMosaicEffect
        : CustomEffect<PdnMosaicEffect.Props>
    {
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DOutputBuffer(D2D1BufferPrecision.Float32, D2D1ChannelDepth.Four)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct MosaicPolarShader
            : IPixelShader<MosaicPolarShader>
        {
            private const float Pi = 3.1415927f;
            private const float TwoPi = 2.0f * Pi;

            public readonly ShaderConstants constants;

            /// <inheritdoc cref="IPixelShader{TSelf}.CreateTransform"/>
            static IPixelShaderTransformImpl IPixelShader<MosaicPolarShader>.CreateTransform(in MosaicPolarShader shader)
            {
                return new MosaicPolarShaderTransform(in shader);
            }

            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffectEntry(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<MosaicPolarShader>(effectImpl);
            }

            private static float GetRingSectorCount(float ring)
            {
                // Rings get about one sector per unit of circumference at their mid radius, so
                // cells stay roughly square; ring 1 gives round(2π·1.5) = 9 sectors, ring 3 gives
                // 22, and the floor of 6 only bites for small rings.
                return Hlsl.Max(6.0f, Hlsl.Round(TwoPi * (ring + 0.5f)));
            }

            /// <summary>
            /// The polar cell of a point: its sector, its ring and the cell's
            /// midpoint; the innermost disc is a single cell about the center.
            /// </summary>
            private float4 GetTile(float2 point)
            {
                float2 delta = (point - constants.center) * constants.invTileSize;
                float radius = Hlsl.Length(delta);
                float ring = Hlsl.Floor(radius);
                // Comparing against 0.5 instead of zero keeps a float floor of exactly 0 safely
                // inside the central disc; that disc always reports sector 0, ring 0 and the
                // center itself as its midpoint.
                if (ring < 0.5f)
                {
                    return new float4(0.0f, 0.0f, constants.center);
                }

                float sectorCount = GetRingSectorCount(ring);
                float sectorAngle = TwoPi / sectorCount;
                // Adding Pi shifts Atan2's (-π, π] range to (0, 2π], so sector indices start at
                // zero; the midpoint angle below subtracts Pi again to return to the Atan2 frame.
                float angle = Hlsl.Atan2(delta.Y, delta.X) + Pi;
                float sector = Hlsl.Floor(angle / sectorAngle);
                // Folds the sector index into [0, sectorCount): where Atan2 returns exactly Pi the
                // angle reaches TwoPi and the floor gives sectorCount, which this wraps back to
                // sector 0 so the cell and its seed match the rest of that sector.
                sector -= sectorCount * Hlsl.Floor(sector / sectorCount);
                float midAngle = (sector + 0.5f) * sectorAngle - Pi;
                float midRadius = (ring + 0.5f) * constants.tileSize;
                float2 midpoint = constants.center + midRadius * new float2(Hlsl.Cos(midAngle), Hlsl.Sin(midAngle));
                return new float4(sector, ring, midpoint);
            }

            /// <summary>
            /// Polar distance to the nearest edge: a ring boundary, or a
            /// boundary spoke; the central disc measures to its rim.
            /// </summary>
            private float GetEdgeDistance(float2 point)
            {
                float2 delta = (point - constants.center) * constants.invTileSize;
                float radius = Hlsl.Length(delta);
                float ring = Hlsl.Floor(radius);
                if (ring < 0.5f)
                {
                    // The central disc has no spokes, so its only edge is the rim at radius 1; the
                    // center itself lies a full tile size from any edge.
                    return (1.0f - radius) * constants.tileSize;
                }

                float sectorCount = GetRingSectorCount(ring);
                float sectorAngle = TwoPi / sectorCount;
                float angle = Hlsl.Atan2(delta.Y, delta.X) + Pi;
                float sector = Hlsl.Floor(angle / sectorAngle);
                sector -= sectorCount * Hlsl.Floor(sector / sectorCount);
                float angleInSector = angle - sector * sectorAngle;
                float arcDistance = Hlsl.Min(radius - ring, (ring + 1.0f) - radius);
                // The perpendicular distance to a spoke is radius·sin(angle to that spoke), so
                // both spoke distances shrink toward the center, like the ring distances; together
                // with arcDistance this gives the distance to the nearest side in tile units.
                float spokeDistance = radius * Hlsl.Min(Hlsl.Sin(angleInSector), Hlsl.Sin(sectorAngle - angleInSector));
                return Hlsl.Min(arcDistance, spokeDistance) * constants.tileSize;
            }

            /// <summary>
            /// The cell across the nearest edge, found by stepping past that
            /// edge and looking up the tile there.
            /// </summary>
            private float4 GetEdgeNeighborTile(float2 point, float edgeDistance)
            {
                float2 delta = (point - constants.center) * constants.invTileSize;
                float radius = Hlsl.Length(delta);
                // A point at or very near the center has no usable radial direction, so it steps
                // along +X instead of dividing by a near-zero length.
                float2 radialOut = radius > 0.0001f ? delta / radius : new float2(1.0f, 0.0f);
                float ring = Hlsl.Floor(radius);
                float2 outward;
                if (ring < 0.5f)
                {
                    outward = radialOut;
                }
                else
                {
                    float sectorCount = GetRingSectorCount(ring);
                    float sectorAngle = TwoPi / sectorCount;
                    float angle = Hlsl.Atan2(delta.Y, delta.X) + Pi;
                    float sector = Hlsl.Floor(angle / sectorAngle);
                    sector -= sectorCount * Hlsl.Floor(sector / sectorCount);
                    float angleInSector = angle - sector * sectorAngle;

                    float2 tangent = new float2(-radialOut.Y, radialOut.X);
                    float inward = radius - ring;
                    float outwardArc = (ring + 1.0f) - radius;
                    float lowerSpoke = radius * Hlsl.Sin(angleInSector);
                    float upperSpoke = radius * Hlsl.Sin(sectorAngle - angleInSector);
                    float best = Hlsl.Min(Hlsl.Min(inward, outwardArc), Hlsl.Min(lowerSpoke, upperSpoke));
                    // Exact equality works because best is one of the four compared values; on
                    // ties the earlier test wins, so inward beats the outer arc and the spokes.
                    if (best == inward)
                    {
                        outward = -radialOut;
                    }
                    else if (best == outwardArc)
                    {
                        outward = radialOut;
                    }
                    else if (best == lowerSpoke)
                    {
                        outward = -tangent;
                    }
                    else
                    {
                        outward = tangent;
                    }
                }

                // Steps past the edge by the same distance again plus a pixel, which lands inside
                // the neighbouring cell. Example: 0.2 px from the edge moves 1.4 px, ending 1.2 px
                // beyond it. This may miss on a very thin cell or near a corner.
                float2 mirrored = point + outward * (2.0f * edgeDistance + 1.0f);
                return GetTile(mirrored);
            }

            /// <summary>
            /// The jittered flat color of the cell, before grout and relief.
            /// </summary>
            private float4 GetTileFlatColor(float4 tile, float2 scenePosition)
            {
                // This draws the seed and the three random values in the same order as Execute, so
                // a neighbour's flat colour matches the colour that neighbour's own pixels
                // compute; keep the two sequences in step.
                uint state = HlslRandom.PcgInitializedSeed(constants.seed, tile.XY);
                float jitterX = HlslRandom.PcgNextFloat(ref state) * 2.0f - 1.0f;
                float jitterY = HlslRandom.PcgNextFloat(ref state) * 2.0f - 1.0f;
                float lightnessNoise = HlslRandom.PcgNextFloat(ref state) * 2.0f - 1.0f;
                // The jittered tile centre is snapped to a pixel centre, so every pixel of a tile
                // reads the same input texel even though each passes a different offset from its
                // own scene position.
                float2 samplePosition = Hlsl.Floor(tile.ZW + new float2(jitterX, jitterY) * constants.jitterAmount) + 0.5f;
                float2 sampleOffset = samplePosition - scenePosition;
                float4 sample = D2D.SampleInputAtOffset(0, sampleOffset);
                float lightness = 1.0f + lightnessNoise * constants.lightnessJitter;
                return new float4(sample.RGB * lightness, sample.A);
            }

            /// <summary>
            /// The edge relief factor from the ramp height: the negative hill
            /// slopes describe a sloped surface seen from above, lit along
            /// the configured direction.
            /// </summary>
            private float GetBevelModulation(float2 pixel, float edgeDistance)
            {
                if (constants.bevelDepth <= 0.0f)
                {
                    return 1.0f;
                }

                // Past the relief ramp and the one-pixel reach of the height
                // samples the surface is flat, so pixels farther from an edge
                // cannot shade.
                if (edgeDistance > constants.bevelRamp + 1.0f)
                {
                    return 1.0f;
                }

                float heightLeft = GetHeight(pixel - new float2(1.0f, 0.0f));
                float heightRight = GetHeight(pixel + new float2(1.0f, 0.0f));
                float heightUp = GetHeight(pixel - new float2(0.0f, 1.0f));
                float heightDown = GetHeight(pixel + new float2(0.0f, 1.0f));

                // Central differences over two pixels; reliefGain scales the slope before the
                // normal is built, so a larger gain gives steeper apparent bevels.
                float2 slope = new float2(heightRight - heightLeft, heightDown - heightUp) * constants.reliefGain;
                float3 normal = Hlsl.Normalize(new float3(-slope.X, -slope.Y, 1.0f));
                float shade = Hlsl.Saturate(Hlsl.Dot(normal, constants.lightDirection));

                // A shade of 0.5 leaves the colour unchanged, and at full depth the factor ranges
                // from 0 to 2; bevelDepth blends this factor with 1.
                return Hlsl.Lerp(1.0f, 2.0f * shade, constants.bevelDepth);
            }

            private float GetHeight(float2 pixel)
            {
                // The height runs from 0 at the edge to 1 at bevelRamp, and stays flat past it. A
                // bevelRamp of 0 makes SmoothStep's edges equal, so callers should keep it
                // positive when a bevel is wanted.
                return Hlsl.SmoothStep(0.0f, constants.bevelRamp, GetEdgeDistance(pixel));
            }

            /// <summary>
            /// The pixel shader body: samples the tile this pixel belongs to,
            /// offset by its seeded jitter and lightness variation, and
            /// feathers the mix within half a pixel of each edge with the
            /// neighbor across.
            /// </summary>
            public float4 Execute()
            {
                float2 scenePosition = D2D.GetScenePosition().XY;
                // All cell and edge lookups use the pixel's floored corner, while sample offsets
                // are measured from the real scene position, so the two must not be swapped.
                float2 pixel = Hlsl.Floor(scenePosition);

                // The pixel's own cell, to find the seed that places it.
                float4 tile = GetTile(pixel);

                uint state = HlslRandom.PcgInitializedSeed(constants.seed, tile.XY);
                float jitterX = HlslRandom.PcgNextFloat(ref state) * 2.0f - 1.0f;
                float jitterY = HlslRandom.PcgNextFloat(ref state) * 2.0f - 1.0f;
                float lightnessNoise = HlslRandom.PcgNextFloat(ref state) * 2.0f - 1.0f;
                float2 samplePosition = Hlsl.Floor(tile.ZW + new float2(jitterX, jitterY) * constants.jitterAmount) + 0.5f;
                float2 sampleOffset = samplePosition - scenePosition;
                float4 tileColor = D2D.SampleInputAtOffset(0, sampleOffset);

                float edgeDistance = GetEdgeDistance(pixel);

                // The grout fades in over [-G/2, +G/2] about the tile edge.
                float groutMask = 0.0f;
                if (constants.groutHalfWidth > 0.0f)
                {
                    // groutInner and groutOuter are set by the host; when groutHalfWidth is zero
                    // the mask stays 0 and no grout appears.
                    groutMask = 1.0f - Hlsl.SmoothStep(constants.groutInner, constants.groutOuter, edgeDistance);
                }

                float lightness = 1.0f + lightnessNoise * constants.lightnessJitter;
                float3 flatRgb = tileColor.RGB * lightness;
                float flatAlpha = tileColor.A;

                // Within half a pixel of an edge, mix across the seam with
                // the cell across the nearest edge, so an edge reads as an
                // interior seam rather than a hard boundary.
                if (edgeDistance < 0.5f)
                {
                    float4 neighborTile = GetEdgeNeighborTile(pixel, edgeDistance);
                    float4 neighborFlat = GetTileFlatColor(neighborTile, scenePosition);
                    // The weight is 0.5 on the edge itself; because edgeDistance is never negative
                    // here, the blend only runs from an even mix to the pixel's own colour, and it
                    // never fully takes the neighbour's colour.
                    float weight = Hlsl.SmoothStep(-0.5f, 0.5f, edgeDistance);
                    flatRgb = Hlsl.Lerp(neighborFlat.RGB, flatRgb, weight);
                    flatAlpha = Hlsl.Lerp(neighborFlat.A, flatAlpha, weight);
                }

                float3 litTile = flatRgb * GetBevelModulation(pixel, edgeDistance);

                // Shading may brighten a tile up to white, or up to its own
                // flat color where that is brighter; the grout is mixed in
                // after this cap.
                float3 litCeiling = Hlsl.Max(flatRgb, new float3(1.0f, 1.0f, 1.0f));
                float3 grouted = Hlsl.Lerp(Hlsl.Min(litTile, litCeiling), constants.groutColor, groutMask);
                return new float4(grouted, flatAlpha);
            }
        }

        /// <summary>
        /// Bounds the effect region: the effect samples one relief pixel
        /// past the result, and each result pixel samples up to one tile
        /// away under its jitter, plus rounding at a fractional jittered
        /// edge.
        /// </summary>
        private sealed class MosaicPolarShaderTransform(
            in MosaicPolarShader shader)
            : RefTrackedObject, IPixelShaderTransformImpl
        {
            /// <summary>
            /// The reach is a full tile plus the jitter for the sample offset, plus 2 for the
            /// one-pixel relief taps and the rounding of the sample position. Example: tile 20 and
            /// jitter 3.5 give 26.
            /// </summary>
            private readonly int maxSampleOffset = (int)Math.Ceiling(
                shader.constants.tileSize + shader.constants.jitterAmount) + 2;

            public void MapInputRectsToOutputRect(
                ReadOnlySpan<RectInt32> inputRects,
                ReadOnlySpan<RectInt32> inputOpaqueSubRects,
                out RectInt32 outputRect,
                out RectInt32 outputOpaqueSubRect)
            {
                // Both shaders are built on this transform's single-input mapping; the input rect
                // is inflated by the same amount in both directions.
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1, nameof(inputRects.Length));
                MapInvalidRect(0, inputRects[0], out outputRect);
                // An empty opaque rect claims no region is opaque, since grout and alpha blending
                // can make any pixel translucent.
                outputOpaqueSubRect = RectInt32.Zero;
            }

            public void MapOutputRectToInputRects(RectInt32 outputRect, Span<RectInt32> inputRects)
            {
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1, nameof(inputRects.Length));
                MapInvalidRect(0, outputRect, out inputRects[0]);
            }

            public void MapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
            {
                RectInt64 paddedRect = RectInt64.Inflate(invalidInputRect, maxSampleOffset, maxSampleOffset);
                // The inflation is done in 64 bits so that inflating a rect near the int range
                // cannot overflow; the result is clipped to the logically infinite rect before
                // narrowing back to 32 bits.
                invalidOutputRect = (RectInt32)RectInt64.Intersect(paddedRect, RectInt32.LogicallyInfinite);
            }
        }

        [D2DInputCount(2)]
        [D2DInputComplex(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DInputComplex(1)]
        [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
        [D2DOutputBuffer(D2D1BufferPrecision.Float32, D2D1ChannelDepth.Four)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct MosaicPythagoreanShader
            : IPixelShader<MosaicPythagoreanShader>
        {
            public readonly ShaderConstants constants;

            /// <inheritdoc cref="IPixelShader{TSelf}.CreateTransform"/>
            static IPixelShaderTransformImpl IPixelShader<MosaicPythagoreanShader>.CreateTransform(in MosaicPythagoreanShader shader)
            {
                return new MosaicPythagoreanShaderTransform(in shader);
            }

            /// <summary>
            /// Searches the nine lattice positions around the point for the
            /// large or small square containing it. The result holds the
            /// square's corner, its size, and 1 for a small square; the
            /// nearest large square is the fallback.
            /// </summary>
            private float4 GetCell(float2 point)
            {
                float2 local = point - constants.center;
                float e = constants.tileSize;
                float x = e * 0.5f;
                float denominator = e * e + x * x;
                // This projects the point onto the lattice basis (e, x) and (-x, e): dividing by
                // e²+x² gives the coordinates u, v of the large-square corner. With x = e/2, each
                // lattice cell holds one large square and one small square.
                float u = (e * local.X + x * local.Y) / denominator;
                float v = (e * local.Y - x * local.X) / denominator;
                float uFloor = Hlsl.Floor(u);
                float vFloor = Hlsl.Floor(v);
                // The u, v floor is only an estimate for the cell containing a square, so the nine
                // neighbouring lattice positions are tested; half-open bounds give each boundary
                // point to exactly one square.
                for (float dv = -1.0f; dv <= 1.0f; dv++)
                {
                    for (float du = -1.0f; du <= 1.0f; du++)
                    {
                        float minX = (uFloor + du) * e - (vFloor + dv) * x + constants.center.X;
                        float minY = (uFloor + du) * x + (vFloor + dv) * e + constants.center.Y;
                        if (point.X >= minX && point.X < minX + e &&
                            point.Y >= minY && point.Y < minY + e)
                        {
                            return new float4(minX, minY, e, 0.0f);
                        }

                        // The small square, of side x, sits against the large square's right side
                        // and shares its top edge.
                        float xminX = minX + e;
                        if (point.X >= xminX && point.X < xminX + x &&
                            point.Y >= minY && point.Y < minY + x)
                        {
                            return new float4(xminX, minY, x, 1.0f);
                        }
                    }
                }

                // This is reached only if no square matched, which can come from float rounding at
                // a boundary.
                return new float4(
                    uFloor * e - vFloor * x + constants.center.X,
                    uFloor * x + vFloor * e + constants.center.Y,
                    e,
                    0.0f);
            }

            /// <summary>
            /// Distance to the nearest of the containing square's four edges.
            /// </summary>
            private float GetEdgeDistance(float2 point)
            {
                float4 cell = GetCell(point);
                float2 local = point - cell.XY;
                return Hlsl.Min(
                    Hlsl.Min(local.X, cell.Z - local.X),
                    Hlsl.Min(local.Y, cell.Z - local.Y));
            }

            /// <summary>
            /// The edge relief factor from the ramp height: the negative hill
            /// slopes describe a sloped surface seen from above, lit along
            /// the configured direction.
            /// </summary>
            private float GetBevelModulation(float2 pixel, float edgeDistance)
            {
                if (constants.bevelDepth <= 0.0f)
                {
                    return 1.0f;
                }

                // Past the relief ramp and the one-pixel reach of the height
                // samples the surface is flat, so pixels farther from an edge
                // cannot shade.
                if (edgeDistance > constants.bevelRamp + 1.0f)
                {
                    return 1.0f;
                }

                float heightLeft = GetHeight(pixel - new float2(1.0f, 0.0f));
                float heightRight = GetHeight(pixel + new float2(1.0f, 0.0f));
                float heightUp = GetHeight(pixel - new float2(0.0f, 1.0f));
                float heightDown = GetHeight(pixel + new float2(0.0f, 1.0f));

                float2 slope = new float2(heightRight - heightLeft, heightDown - heightUp) * constants.reliefGain;
                float3 normal = Hlsl.Normalize(new float3(-slope.X, -slope.Y, 1.0f));
                float shade = Hlsl.Saturate(Hlsl.Dot(normal, constants.lightDirection));

                return Hlsl.Lerp(1.0f, 2.0f * shade, constants.bevelDepth);
            }

            private float GetHeight(float2 pixel)
            {
                return Hlsl.SmoothStep(0.0f, constants.bevelRamp, GetEdgeDistance(pixel));
            }

            public float4 Execute()
            {
                float2 scenePosition = D2D.GetScenePosition().XY;
                float2 pixel = Hlsl.Floor(scenePosition);

                float4 cell = GetCell(pixel);
                // Dividing the corner by the tile size makes the seed independent of scale, so
                // each square keeps its random values as long as the corner is unchanged.
                float2 cellCenter = cell.XY * constants.invTileSize;

                uint state = HlslRandom.PcgInitializedSeed(constants.seed, cellCenter);
                float jitterX = HlslRandom.PcgNextFloat(ref state) * 2.0f - 1.0f;
                float jitterY = HlslRandom.PcgNextFloat(ref state) * 2.0f - 1.0f;
                float lightnessNoise = HlslRandom.PcgNextFloat(ref state) * 2.0f - 1.0f;
                float2 samplePosition = Hlsl.Floor(cell.XY + cell.Z * 0.5f + new float2(jitterX, jitterY) * constants.jitterAmount) + 0.5f;
                float2 sampleOffset = samplePosition - scenePosition;
                float4 sample;
                // Small squares read the second input and large squares read the first; both
                // inputs use the same offset.
                if (cell.W < 0.5f)
                {
                    sample = D2D.SampleInputAtOffset(0, sampleOffset);
                }
                else
                {
                    sample = D2D.SampleInputAtOffset(1, sampleOffset);
                }

                float edgeDistance = GetEdgeDistance(pixel);

                // The grout fades in over [-G/2, +G/2] about the tile edge.
                float groutMask = 0.0f;
                if (constants.groutHalfWidth > 0.0f)
                {
                    groutMask = 1.0f - Hlsl.SmoothStep(constants.groutInner, constants.groutOuter, edgeDistance);
                }

                float lightness = 1.0f + lightnessNoise * constants.lightnessJitter;
                float3 flatRgb = sample.RGB * lightness;
                float flatAlpha = sample.A;

                float3 litTile = flatRgb * GetBevelModulation(pixel, edgeDistance);

                // Shading may brighten a tile up to white, or up to its own
                // flat color where that is brighter; the grout is mixed in
                // after this cap.
                float3 litCeiling = Hlsl.Max(flatRgb, new float3(1.0f, 1.0f, 1.0f));
                float3 grouted = Hlsl.Lerp(Hlsl.Min(litTile, litCeiling), constants.groutColor, groutMask);
                return new float4(grouted, flatAlpha);
            }
        }
    }
}
