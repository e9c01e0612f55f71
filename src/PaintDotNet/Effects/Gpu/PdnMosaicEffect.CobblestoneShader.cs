/*
 * Renders a cobblestone mosaic as a Direct2D pixel shader. Each pixel is mapped into lattice
 * units, and the nearest jittered site among the surrounding 3x3 cells picks its tile. The two
 * closest perpendicular bisectors with other sites give wall distances, which drive the grout, the
 * bevel shading and a blend toward the neighboring tile's color. A tile's color is one input pixel
 * sampled near its jittered center, scaled by per-tile lightness noise, and is derived only from
 * the seed and the tile's cell. That lets any pixel recompute any tile's color. A separate
 * transform for the MosaicCairoShader type maps rectangles by inflating them by a fixed reach.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Effects.Gpu
{
    public sealed partial class PdnMosaicEffect
        : CustomEffect<PdnMosaicEffect.Props>
    {
        /// <summary>
        /// Maps rectangles for a single-input shader by inflating by the same maxSampleOffset in
        /// every direction, so output-to-input and input-to-output mappings are identical.
        /// </summary>
        private sealed class MosaicCairoShaderTransform
            : RefTrackedObject,
              IPixelShaderTransformImpl
        {
            private readonly int maxSampleOffset;

            public MosaicCairoShaderTransform(in MosaicCairoShader shader)
            {
                // Reach in pixels of any sample. For example, tileSize 10 and jitterAmount 3 give
                // ceil(13) + 2 = 15.
                maxSampleOffset = (int)Math.Ceiling((double)(shader.constants.tileSize + shader.constants.jitterAmount)) + 2;
            }

            public void MapInputRectsToOutputRect(
                ReadOnlySpan<RectInt32> inputRects,
                ReadOnlySpan<RectInt32> inputOpaqueSubRects,
                out RectInt32 outputRect,
                out RectInt32 outputOpaqueSubRect)
            {
                // The transform handles exactly one input; any other count throws.
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1, nameof(inputRects.Length));
                MapInvalidRect(0, inputRects[0], out outputRect);
                // A zero opaque sub-rectangle promises no opaque area, since output alpha comes
                // from sampled input pixels.
                outputOpaqueSubRect = RectInt32.Zero;
            }

            public void MapOutputRectToInputRects(
                RectInt32 outputRect,
                Span<RectInt32> inputRects)
            {
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1, nameof(inputRects.Length));
                // A pixel reads input up to maxSampleOffset away in any direction, so the needed
                // input region is the output rectangle inflated by the same amount.
                MapInvalidRect(0, outputRect, out inputRects[0]);
            }

            public void MapInvalidRect(
                int inputIndex,
                RectInt32 invalidInputRect,
                out RectInt32 invalidOutputRect)
            {
                // Inflating in 64-bit avoids overflow near the int32 limits. For example, (0, 0,
                // 100, 100) with offset 15 becomes (-15, -15, 130, 130).
                RectInt64 inflatedRect = RectInt64.Inflate(invalidInputRect, maxSampleOffset, maxSampleOffset);
                // Intersecting with the logically infinite rectangle clamps the result back into
                // int32 range before the cast.
                invalidOutputRect = (RectInt32)RectInt64.Intersect(inflatedRect, RectInt32.LogicallyInfinite);
            }
        }

        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DOutputBuffer(
            D2D1BufferPrecision.Float32,
            D2D1ChannelDepth.Four)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct MosaicCobblestoneShader : IPixelShader<MosaicCobblestoneShader>
        {
            /// <summary>
            /// Each site stays within 0.3 of its cell center, so it lies between 0.2 and 0.8 of the
            /// cell on each axis.
            /// </summary>
            private const float jitterRadius = 0.3f;

            public readonly ShaderConstants constants;

            static IPixelShaderTransformImpl IPixelShader<MosaicCobblestoneShader>.CreateTransform(in MosaicCobblestoneShader shader)
            {
                return new MosaicCobblestoneShaderTransform(in shader);
            }

            public Float4 Execute()
            {
                Float2 scenePosition = D2D.GetScenePosition().XY;
                // Flooring turns the pixel-center scene position into the pixel's integer
                // coordinates.
                Float2 pixel = Hlsl.Floor(scenePosition);

                // this pixel in lattice units
                Float2 lattice = (pixel - constants.center) * constants.invTileSize;

                // For example, pixel (25, 0) with center (0, 0) and tileSize 10 gives lattice
                // (2.5, 0), home cell (2, 0), and a search over cells x 1..3, y -1..1.
                Float4 nearest = GetNearestSite(lattice);

                Float2 nearestDelta = lattice - nearest.ZW;
                float nearestDistanceSquared = Hlsl.Dot(nearestDelta, nearestDelta);

                Float2 homeCell = Hlsl.Floor(lattice);

                // Two wall votes: distance1 is the bisector with the nearest other
                // site (and outward1 its unit wall normal, pointing away from the
                // nearest site), distance2 the runner-up's
                float distance1 = float.MaxValue;
                Float2 outward1 = default;

                // Starts as the nearest site and is replaced by whichever candidate has the
                // smallest bisector distance; that candidate is the tile blended across the
                // nearest wall.
                Float4 neighborSite = nearest;
                float distance2 = float.MaxValue;
                Float2 outward2 = default;

                for (float homeCellDeltaY = -1; homeCellDeltaY <= 1; homeCellDeltaY++)
                {
                    for (float homeCellDeltaX = -1; homeCellDeltaX <= 1; homeCellDeltaX++)
                    {
                        Float2 neighborVoteCell = homeCell + new Float2(homeCellDeltaX, homeCellDeltaY);

                        Float4 neighborSitePosition = GetSite(neighborVoteCell);

                        // Sites are identified by their cell coordinates in X and Y, so this skips
                        // the nearest site itself.
                        if (neighborSitePosition.X == nearest.X &&
                            neighborSitePosition.Y == nearest.Y)
                        {
                            continue;
                        }

                        Float2 scaled_position_neighbor_to_scaledPositionDelta = lattice - neighborSitePosition.ZW;
                        float scaled_position_neighbor_to_scaledPositionDeltaDistanceSquared = Hlsl.Dot(
                            scaled_position_neighbor_to_scaledPositionDelta,
                            scaled_position_neighbor_to_scaledPositionDelta);

                        // the bisector vote: the signed distance from this pixel to
                        // the perpendicular bisector of the nearest site and this
                        // candidate
                        Float2 deltaSitesVector = neighborSitePosition.ZW - nearest.ZW;
                        float deltaSitesVectorNorm = Hlsl.Length(deltaSitesVector);
                        // The difference of squared distances over twice the site spacing is the
                        // signed distance to the bisector. For nearest (0, 0), candidate (1, 0)
                        // and pixel (0.25, 0), this gives (0.5625 - 0.0625) / 2 = 0.25, the gap to
                        // the wall at x = 0.5. The value is not negative because the nearest site
                        // is closest.
                        float bisectorDistance =
                            (scaled_position_neighbor_to_scaledPositionDeltaDistanceSquared - nearestDistanceSquared) /
                            (2.0f * deltaSitesVectorNorm);

                        // Keeps the two smallest distances: a new minimum demotes the old one,
                        // with its normal, to second place.
                        if (bisectorDistance < distance1)
                        {
                            distance2 = distance1;
                            outward2 = outward1;
                            distance1 = bisectorDistance;
                            outward1 = deltaSitesVector / deltaSitesVectorNorm;
                            neighborSite = neighborSitePosition;
                        }
                        else if (bisectorDistance < distance2)
                        {
                            distance2 = bisectorDistance;
                            outward2 = deltaSitesVector / deltaSitesVectorNorm;
                        }
                    }
                }

                // Converts lattice distances to pixels so the grout, blend and bevel thresholds
                // are in pixels.
                distance1 *= constants.tileSize;
                distance2 *= constants.tileSize;

                float edgeDistance = distance1;

                // the nearest site's tile, in scene coordinates
                Float4 tile = new Float4(
                    nearest.X,
                    nearest.Y,
                    nearest.Z * constants.tileSize + constants.center.X,
                    nearest.W * constants.tileSize + constants.center.Y);

                // Seeded by the tile's cell, so every pixel of a tile draws the same values.
                // GetTileFlatColor repeats the same draws in the same order, and both must stay in
                // step.
                uint state = HlslRandom.PcgInitializedSeed(constants.seed, tile.XY);

                float randJitterX = HlslRandom.PcgNextFloat(ref state) * 2.0f - 1.0f;
                float randJitterY = HlslRandom.PcgNextFloat(ref state) * 2.0f - 1.0f;
                float lightnessNoise = HlslRandom.PcgNextFloat(ref state) * 2.0f - 1.0f;

                // Jitters the tile center by up to jitterAmount pixels per axis, then snaps to a
                // pixel center. For example, a center of 25.0 with jitter 0.4 and jitterAmount 3
                // gives floor(26.2) + 0.5 = 26.5.
                Float2 samplePos = Hlsl.Floor(tile.ZW + new Float2(randJitterX, randJitterY) * constants.jitterAmount) + 0.5f;

                Float2 finalOffset = samplePos - scenePosition;

                Float4 tileColor = D2D.SampleInputAtOffset(0, finalOffset);

                float groutMask = 0f;

                if (constants.groutHalfWidth > 0.0f)
                {
                    // Grout is full strength at the wall and fades to none between groutInner and
                    // groutOuter pixels from it. When groutHalfWidth is zero or less, the mask
                    // stays 0.
                    groutMask = 1.0f - Hlsl.SmoothStep(
                        constants.groutInner,
                        constants.groutOuter,
                        edgeDistance);
                }

                float lightness = 1.0f + lightnessNoise * constants.lightnessJitter;
                Float3 flatRgb = tileColor.RGB * lightness;
                float flatAlpha = tileColor.A;

                // near the wall, blend toward the neighboring tile's flat color
                if (edgeDistance < 0.5f)
                {
                    Float4 neighborTile = new Float4(
                        neighborSite.X,
                        neighborSite.Y,
                        neighborSite.Z * constants.tileSize + constants.center.X,
                        neighborSite.W * constants.tileSize + constants.center.Y);

                    Float4 neighborFlat = GetTileFlatColor(neighborTile, scenePosition);

                    // Within half a pixel of the wall, the weight runs from 0.5 at the wall to 1
                    // at 0.5 pixels. Both tiles therefore show an even mix exactly on the wall,
                    // which smooths the edge.
                    float weight = Hlsl.SmoothStep(-0.5f, 0.5f, edgeDistance);

                    flatRgb = Hlsl.Lerp(neighborFlat.RGB, flatRgb, weight);
                    flatAlpha = Hlsl.Lerp(neighborFlat.A, flatAlpha, weight);
                }

                float bevel = MosaicEdgeShading.GetBevelModulation(
                    distance1,
                    outward1,
                    distance2,
                    outward2,
                    constants);
                Float3 litTile = flatRgb * bevel;
                // Bevel may brighten up to 1.0, or no further than the flat color when lightness
                // noise already put a channel above 1. For example, 0.8 * 1.5 clamps to 1.0, while
                // 1.1 * 1.2 clamps to 1.1.
                Float3 litCeiling = Hlsl.Max(flatRgb, new Float3(1.0f, 1.0f, 1.0f));

                // Grout replaces color only; alpha stays that of the tile or the blended pair.
                return new Float4(Hlsl.Lerp(Hlsl.Min(litTile, litCeiling), constants.groutColor, groutMask), flatAlpha);
            }

            // the jittered site of a lattice cell: (cell.X, cell.Y, site.X, site.Y)
            private Float4 GetSite(Float2 cell)
            {
                // XORing the seed with a constant keeps site jitter independent of the tile-color
                // draws, which are seeded from the same cell coordinates.
                uint state = HlslRandom.PcgInitializedSeed(constants.seed ^ 0x9E3779B9u, cell);

                float randJitterX = HlslRandom.PcgNextFloat(ref state) * 2.0f - 1.0f;
                float randJitterY = HlslRandom.PcgNextFloat(ref state) * 2.0f - 1.0f;

                Float2 sitePosition = cell + 0.5f + new Float2(randJitterX, randJitterY) * jitterRadius;

                return new Float4(
                    cell.X,
                    cell.Y,
                    sitePosition.X,
                    sitePosition.Y);
            }

            // The nearest site to this lattice position among the sites of the
            // surrounding 3x3 cells.
            private Float4 GetNearestSite(Float2 lattice)
            {
                Float2 homeCell = Hlsl.Floor(lattice);

                // Some site in the 3x3 search always has a finite distance and replaces this
                // default.
                Float4 best = default;
                float bestDistanceSquared = float.MaxValue;

                for (float homeCellDeltaY = -1; homeCellDeltaY <= 1; homeCellDeltaY++)
                {
                    for (float homeCellDeltaX = -1; homeCellDeltaX <= 1; homeCellDeltaX++)
                    {
                        Float4 site = GetSite(homeCell + new Float2(homeCellDeltaX, homeCellDeltaY));

                        Float2 delta = lattice - site.ZW;
                        float distanceSquared = Hlsl.Dot(delta, delta);

                        if (distanceSquared < bestDistanceSquared)
                        {
                            bestDistanceSquared = distanceSquared;
                            best = site;
                        }
                    }
                }

                return best;
            }

            // the flat, lightness-jittered color of a tile, sampled at its jittered center
            private Float4 GetTileFlatColor(Float4 tile, Float2 scenePosition)
            {
                // Repeats Execute's seed and draw order exactly, so a neighbor's color matches
                // what that neighbor's own pixels compute.
                uint state = HlslRandom.PcgInitializedSeed(constants.seed, tile.XY);

                float randJitterX = HlslRandom.PcgNextFloat(ref state) * 2.0f - 1.0f;
                float randJitterY = HlslRandom.PcgNextFloat(ref state) * 2.0f - 1.0f;
                float lightnessNoise = HlslRandom.PcgNextFloat(ref state) * 2.0f - 1.0f;

                Float2 samplePos = Hlsl.Floor(tile.ZW + new Float2(randJitterX, randJitterY) * constants.jitterAmount) + 0.5f;

                Float2 sampleOffset = samplePos - scenePosition;

                Float4 sampleColor = D2D.SampleInputAtOffset(0, sampleOffset);

                float lightness = 1.0f + lightnessNoise * constants.lightnessJitter;

                return new Float4(sampleColor.RGB * lightness, sampleColor.A);
            }
        }
    }
}
