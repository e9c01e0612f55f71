#pragma warning disable IDE0001 // Name can be simplified
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Direct2D1.Effects;
#nullable enable

namespace PaintDotNet.Effects.Gpu
{
    public sealed partial class PdnMosaicEffect : CustomEffect<PdnMosaicEffect.Props>
    {
        // Each lattice cell holds two sites, offset from the cell center along
        // the horizontal or vertical axis depending on the cell's parity.
        // Every pixel takes the color of its nearest site.

        [D2DInputCount(1), D2DInputComplex(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DOutputBuffer(D2D1BufferPrecision.Float32, D2D1ChannelDepth.Four)]
        [D2DRequiresScenePosition, D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct MosaicCairoShader : IPixelShader<MosaicCairoShader>
        {
            /// <summary>
            /// Sites sit this far from the cell center along one axis, so the two tiles of a cell
            /// are 0.48 lattice units apart. Keeping it below 0.5 keeps both sites inside their own
            /// cell, which the 3x3 neighbourhood searches rely on.
            /// </summary>
            public const float DipoleOffset = 0.24f;

            public readonly ShaderConstants constants;

            static IPixelShaderTransformImpl IPixelShader<MosaicCairoShader>.CreateTransform(
                in MosaicCairoShader shader)
            {
                return new MosaicCairoShaderTransform(in shader);
            }

            public float4 Execute()
            {
                float2 scenePosition = D2D.GetScenePosition().XY;
                // Flooring to the pixel corner gives every pixel in a row the same lattice
                // position pattern, independent of sub-pixel scene offsets.
                float2 cellOrigin = Hlsl.Floor(scenePosition);
                float2 lattice = (cellOrigin - constants.center) * constants.invTileSize;

                float4 nearestSite = GetNearestSite(lattice);
                // x and y identify the site; z and w are its position in lattice space.

                float2 toFirst = lattice - nearestSite.ZW;

                float firstDist2 = Hlsl.Dot(toFirst, toFirst);

                float2 cell = Hlsl.Floor(lattice);
                float minEdgeCoord = float.MaxValue;      // distance to the closest Voronoi edge
                float2 minEdgeToSiteDir = 0.0f;           //   ...and its unit direction (lattice space)
                float4 minEdgeContribSite = nearestSite;  //   ...and the site on the other side of that edge
                float secondEdgeCoord = float.MaxValue;   // distance to the second-closest edge
                float2 secondEdgeToSiteDir = 0.0f;

                for (float row = -1.0f; row <= 1.0f; row += 1.0f)
                {
                    for (float col = -1.0f; col <= 1.0f; col += 1.0f)
                    {
                        for (float which = 0.0f; which <= 1.0f; which += 1.0f)
                        {
                            float4 candidate = GetSite(cell + new float2(col, row), which);
                            // The nearest site is skipped by id, not by distance, so it never
                            // yields a zero-length direction in the division below.
                            if (candidate.X != nearestSite.X || candidate.Y != nearestSite.Y)
                            {
                                float2 toCandidate = lattice - candidate.ZW;
                                float candidateDist2 = Hlsl.Dot(toCandidate, toCandidate);

                                float2 toCandidateDir = candidate.ZW - nearestSite.ZW;
                                float candidateDist = Hlsl.Length(toCandidateDir);

                                // Distance from the pixel to the bisector between the nearest
                                // site and the candidate:
                                //   (|p - candidate|^2 - |p - nearest|^2) / (2 * |candidate - nearest|)
                                float candidateEdgeCoord = (candidateDist2 - firstDist2) / (2.0f * candidateDist);

                                // The two smallest bisector distances are kept as a pair: a new
                                // minimum demotes the old one to second place, so both stay
                                // sorted.
                                if (candidateEdgeCoord < minEdgeCoord)
                                {
                                    secondEdgeCoord = minEdgeCoord;
                                    secondEdgeToSiteDir = minEdgeToSiteDir;
                                    minEdgeCoord = candidateEdgeCoord;
                                    minEdgeToSiteDir = toCandidateDir / candidateDist;
                                    minEdgeContribSite = candidate;
                                }
                                else if (candidateEdgeCoord < secondEdgeCoord)
                                {
                                    secondEdgeCoord = candidateEdgeCoord;
                                    secondEdgeToSiteDir = toCandidateDir / candidateDist;
                                }
                            }
                        }
                    }
                }

                // Edge distances are computed in lattice units and only here converted to pixels,
                // so the grout widths, the half-pixel blend band and the bevel all work in pixels.
                minEdgeCoord *= constants.tileSize;
                secondEdgeCoord *= constants.tileSize;

                float toWall = minEdgeCoord;

                float4 siteState = new(nearestSite.X, nearestSite.Y,
                    nearestSite.Z * constants.tileSize + constants.center.X,
                    nearestSite.W * constants.tileSize + constants.center.Y);

                // The seed depends only on the constant seed and the site id, so every pixel of a
                // tile draws the same three jitter values in the same order. GetTileFlatColor
                // repeats this exact sequence, so any change here must be mirrored there or tile
                // borders will not match.
                uint state = HlslRandom.PcgInitializedSeed(constants.seed, siteState.XY);
                float jitterX = (HlslRandom.PcgNextFloat(ref state) * 2.0f) - 1.0f;
                float jitterY = (HlslRandom.PcgNextFloat(ref state) * 2.0f) - 1.0f;
                float jitterLightness = (HlslRandom.PcgNextFloat(ref state) * 2.0f) - 1.0f;

                // Sample the tile's flat color at its jittered site;
                // all pixels within the same tile read the same source pixel.
                float2 siteFloorScenePos =
                    Hlsl.Floor(siteState.ZW + new float2(jitterX, jitterY) * constants.jitterAmount) +
                    0.5f - scenePosition;
                float4 src = D2D.SampleInputAtOffset(0, siteFloorScenePos);

                float groutMask = 0.0f;
                // With zero grout width the mask stays 0 and the grout color has no effect.
                if (constants.groutHalfWidth > 0.0f)
                {
                    groutMask = 1.0f - Hlsl.SmoothStep(constants.groutInner, constants.groutOuter, toWall);
                }

                float lightnessPick = 1.0f + jitterLightness * constants.lightnessJitter;
                float3 dotCol = src.RGB * lightnessPick;
                float dotAlpha = src.A;

                // Within half a pixel of the closest edge, blend toward the
                // neighbouring tile's flat color.
                if (toWall < 0.5f)
                {
                    float4 edgeSiteState = new(minEdgeContribSite.X, minEdgeContribSite.Y,
                        minEdgeContribSite.Z * constants.tileSize + constants.center.X,
                        minEdgeContribSite.W * constants.tileSize + constants.center.Y);

                    float4 edgeColor = GetTileFlatColor(edgeSiteState, scenePosition);

                    // At the edge itself (toWall 0) t is 0.5, giving an even mix of both tiles. At
                    // half a pixel in, t reaches 1 and the tile's own color takes over, so the
                    // blend joins the flat interior without a seam.
                    float t = Hlsl.SmoothStep(-0.5f, 0.5f, toWall);
                    dotCol = Hlsl.Lerp(edgeColor.RGB, dotCol, t);
                    dotAlpha = Hlsl.Lerp(edgeColor.A, dotAlpha, t);
                }

                float bevelMod = MosaicEdgeShading.GetBevelModulation(
                    minEdgeCoord, minEdgeToSiteDir, secondEdgeCoord, secondEdgeToSiteDir, constants);

                // Bevel highlights may not push a channel above 1 unless it
                // was already above 1.
                float3 beveled = dotCol * bevelMod;
                // Channels at or below 1 are capped at 1, while channels already above 1 are
                // capped at their own value. For example, 0.8 lit by 1.5 becomes 1, and 1.2 lit by
                // 1.5 stays 1.2.
                float3 unityFloor = Hlsl.Max(dotCol, new float3(1.0f, 1.0f, 1.0f));
                // Alpha is left out of the bevel and grout blend, so grout lines keep the tile's
                // transparency.
                return new float4(
                    Hlsl.Lerp(Hlsl.Min(beveled, unityFloor), constants.groutColor, groutMask),
                    dotAlpha);
            }

            // Returns site `which` (0 or 1) of a lattice cell: x and y
            // identify the site, z and w are its lattice position. Cell
            // parity picks the offset axis.
            private static float4 GetSite(float2 cell, float which)
            {
                float2 cellCenter = cell + 0.5f;
                // Floating-point modulo 2 of cell.X + cell.Y that stays 0 or 1 for negative cells
                // too, e.g. -3 - 2 * floor(-1.5) = -3 + 4 = 1. Alternating parity yields the
                // horizontal/vertical pairs of a Cairo-like tiling.
                float parity = (cell.X + cell.Y) - 2.0f * Hlsl.Floor((cell.X + cell.Y) / 2.0f);
                float dir = (which * 2.0f) - 1.0f;

                float2 sitePosition;
                if (parity < 0.5f)
                {
                    sitePosition = cellCenter + new float2(dir * DipoleOffset, 0.0f);
                }
                else
                {
                    sitePosition = cellCenter + new float2(0.0f, dir * DipoleOffset);
                }

                // The id doubles X and adds `which`, so the two sites of one cell never share an
                // id; cell (3, -2) gives ids (6, -2) and (7, -2). This id seeds the random jitter
                // and drives the nearest-site comparisons.
                return new float4(cell.X * 2.0f + which, cell.Y, sitePosition.X, sitePosition.Y);
            }

            // Of the 18 sites in the 3x3 cells surrounding
            // `lattice`, return the one closest to it.
            private float4 GetNearestSite(float2 lattice)
            {
                // One cell of neighbours in each direction is enough because sites never leave
                // their own cell.
                float2 cell = Hlsl.Floor(lattice);
                float4 nearest = default;
                float nearestDist = float.MaxValue;
                for (float row = -1.0f; row <= 1.0f; row += 1.0f)
                {
                    for (float col = -1.0f; col <= 1.0f; col += 1.0f)
                    {
                        for (float which = 0.0f; which <= 1.0f; which += 1.0f)
                        {
                            float4 candidate = GetSite(cell + new float2(col, row), which);
                            float2 offset = lattice - candidate.ZW;
                            float dist = Hlsl.Dot(offset, offset);
                            // The comparison is strict, so on a tie the first candidate in row,
                            // column, site order wins. This keeps the choice deterministic for
                            // pixels that lie exactly on a bisector.
                            if (dist < nearestDist)
                            {
                                nearestDist = dist;
                                nearest = candidate;
                            }
                        }
                    }
                }

                return nearest;
            }

            //
            // The source color sampled at the tile's jittered site, with its lightness jitter applied
            //
            private float4 GetTileFlatColor(float4 tile, float2 scenePosition)
            {
                uint state = HlslRandom.PcgInitializedSeed(constants.seed, tile.XY);
                float jitterX = (HlslRandom.PcgNextFloat(ref state) * 2.0f) - 1.0f;
                float jitterY = (HlslRandom.PcgNextFloat(ref state) * 2.0f) - 1.0f;
                float jitterLightness = (HlslRandom.PcgNextFloat(ref state) * 2.0f) - 1.0f;

                float2 siteFloorScenePos =
                    Hlsl.Floor(tile.ZW + new float2(jitterX, jitterY) * constants.jitterAmount) +
                    0.5f - scenePosition;
                float4 src = D2D.SampleInputAtOffset(0, siteFloorScenePos);

                float lightnessPick = 1.0f + jitterLightness * constants.lightnessJitter;
                return new float4(src.RGB * lightnessPick, src.A);
            }
        }
    }
}
