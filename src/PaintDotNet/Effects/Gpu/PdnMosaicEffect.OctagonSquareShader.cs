using CommunityToolkit.HighPerformance;
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Direct2D1.Effects;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Intrinsics;

using static ComputeSharp.D2D1.D2D;

namespace PaintDotNet.Effects.Gpu
{
    public sealed partial class PdnMosaicEffect : CustomEffect<PdnMosaicEffect.Props>
    {
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DOutputBuffer(D2D1BufferPrecision.Float32, D2D1ChannelDepth.Four)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        [AutoConstructor]
        internal readonly partial struct MosaicOctagonSquareShader : IPixelShader<MosaicOctagonSquareShader>
        {
            private const float invSqrt2 = 0.70710678f;

            static IPixelShaderTransformImpl IPixelShader<MosaicOctagonSquareShader>.CreateTransform(in MosaicOctagonSquareShader shader)
            {
                return new MosaicOctagonSquareShaderTransform(in shader);
            }

            public readonly ShaderConstants constants;

            public Float4 Execute()
            {
                // Scene position is the pixel center (x.5), which is the reference point for the
                // sample offsets below.
                Float2 scenePosition = D2D.GetScenePosition().XY;
                // Tile lookups use the pixel's integer corner, not its center, so that all the
                // helper functions agree on the same cell for each pixel.
                Float2 pixel = Hlsl.Floor(scenePosition);

                Float4 octagon = GetTile(pixel);

                // The tile RNG is re-seeded per lookup (as GetTileFlatColor does) so the
                // keystone sample and any edge-neighbor sample draw the same jitter and
                // lightness values for the same tile.
                uint rngState = HlslRandom.PcgInitializedSeed(constants.seed, octagon.XY);
                float jitterX = HlslRandom.PcgNextFloat(ref rngState) * 2f - 1f;
                float jitterY = HlslRandom.PcgNextFloat(ref rngState) * 2f - 1f;
                float lightness = HlslRandom.PcgNextFloat(ref rngState) * 2f - 1f;

                // Floor then +0.5 puts the sample at a texel center. The input uses point
                // filtering, so every pixel of a tile reads exactly the same texel.
                Float2 targetPoint = Hlsl.Floor(octagon.ZW + new Float2(jitterX, jitterY) * constants.jitterAmount) + 0.5f;
                // This is an offset relative to the current scene position because
                // SampleInputAtOffset addresses the input relative to the pixel being shaded. The
                // input is declared complex so that this reach across the tile is allowed.
                Float2 intraTileOffset = targetPoint - scenePosition;
                Float4 col = D2D.SampleInputAtOffset(0, intraTileOffset);

                // lightness lies in [-1, 1). With lightnessJitter 0.2, the scale ranges over
                // roughly 0.8 to 1.2.
                float lightnessScale = 1f + lightness * constants.lightnessJitter;
                Float3 rgb = col.RGB * lightnessScale;

                float edgeDistance = GetEdgeDistance(pixel);

                float groutMask = 0f;

                if (constants.groutHalfWidth > 0f)
                {
                    // Grout opacity is 1 inside groutInner and falls to 0 at groutOuter along the
                    // edge distance.
                    groutMask = 1f - Hlsl.SmoothStep(constants.groutInner, constants.groutOuter, edgeDistance);
                }

                #region Edge color blending

                // Edge blending is skipped beyond half a pixel, where the smoothstep blend would
                // already be 1. This saves a second texture sample on interior pixels.
                if (edgeDistance < 0.5f)
                {
                    Float4 neighbor = GetEdgeNeighborTile(pixel);

                    // Blend toward the neighbor tile's flat color across the edge.
                    Float4 neighborFlatCol = GetTileFlatColor(neighbor, scenePosition);
                    // At edgeDistance 0 the blend is 0.5, so both sides of an edge meet at the
                    // same mixed color. At -0.5 it reaches the neighbor's color fully, and at 0.5
                    // or more it keeps this tile's own color.
                    float blend = Hlsl.SmoothStep(-0.5f, 0.5f, edgeDistance);

                    rgb = Hlsl.Lerp(neighborFlatCol.RGB, rgb, blend);
                    col.A = Hlsl.Lerp(neighborFlatCol.A, col.A, blend);
                }

                #endregion Edge color blending

                Float3 litRgb = rgb * GetBevelModulation(pixel, edgeDistance);

                // Lighting may brighten the tile color only up to white (or up to the color
                // itself where it already exceeds white).
                Float3 ceilRgb = Hlsl.Max(rgb, new Float3(1f, 1f, 1f));
                Float3 overlaid = Hlsl.Lerp(Hlsl.Min(litRgb, ceilRgb), constants.groutColor, groutMask);

                Float3 finalRgb = overlaid;
                float finalAlpha = col.A;

                return new Float4(finalRgb, finalAlpha);
            }

            /// <summary>
            /// Locates the tile (octagon or diamond) containing <paramref name="point"/>:
            /// XY holds the tile's id, ZW its center.
            /// </summary>
            private Float4 GetTile(Float2 point)
            {
                Float2 latticeIndex = Hlsl.Round((point - constants.center) * constants.invTileSize);
                Float2 intraTileOffset = (point - constants.center) - latticeIndex * constants.tileSize;

                // Octagon test: points with |x|+|y| within tileSize/√2 of the lattice center are
                // octagon. The rest of the square cell belongs to one of the four corner diamonds,
                // picked by the offset's sign.
                bool isOctagon = Hlsl.Abs(intraTileOffset.X) + Hlsl.Abs(intraTileOffset.Y) <= constants.tileSize * invSqrt2;

                if (isOctagon)
                {
                    return MakeOctagon(latticeIndex);
                }

                Float2 sign = new Float2(intraTileOffset.X >= 0f ? 1f : -1f, intraTileOffset.Y >= 0f ? 1f : -1f);
                return MakeDiamond(latticeIndex, sign);
            }

            /// <summary>Shared builder for an octagon tile's record content.</summary>
            private Float4 MakeOctagon(Float2 latticeIndex)
            {
                Float2 target = latticeIndex * constants.tileSize + constants.center;
                return new Float4(latticeIndex.X * 2f, latticeIndex.Y * 2f, target.X, target.Y);
            }

            /// <summary>Shared builder for a diamond tile's record content.</summary>
            private Float4 MakeDiamond(Float2 octant, Float2 sign)
            {
                Float2 target = (octant + 0.5f * sign) * constants.tileSize + constants.center;
                // Diamond ids are odd on at least one axis (2i±1), octagon ids are even on both
                // (2i), so the two tile kinds never share an RNG seed. Keep that parity if the id
                // layout changes, or diamonds will repeat their neighbors' jitter and lightness.
                return new Float4(octant.X * 2f + sign.X, octant.Y * 2f + sign.Y, target.X, target.Y);
            }

            /// <summary>
            /// Distance from <paramref name="point"/> to the nearest edge of the tile
            /// (octagon or diamond) that contains it.
            /// </summary>
            private float GetEdgeDistance(Float2 point)
            {
                Float2 latticeIndex = Hlsl.Round((point - constants.center) * constants.invTileSize);
                Float2 intraTileOffset = (point - constants.center) - latticeIndex * constants.tileSize;
                float absX = Hlsl.Abs(intraTileOffset.X);
                float absY = Hlsl.Abs(intraTileOffset.Y);
                float sumAbs = absX + absY;

                float halfTileSize = constants.tileSize * 0.5f;

                float outerDist;
                if (sumAbs <= constants.tileSize * invSqrt2)
                {
                    // Axis-facing edges plus the rotated (45°) inner edges of the cut corners
                    // — the distance to such a line is (small - sum) / SQRT2.
                    float xEdgeDist = halfTileSize - absX;
                    float yEdgeDist = halfTileSize - absY;
                    // Example for tileSize 20 at offset (6, 6): (14.14 - 12) * 0.707 ≈ 1.51 px to
                    // the cut edge, while the axis edges are 4 px away.
                    float innerDist = (constants.tileSize * invSqrt2 - sumAbs) * invSqrt2;
                    outerDist = Hlsl.Min(Hlsl.Min(xEdgeDist, yEdgeDist), innerDist);
                }
                else
                {
                    // Diamond: distance to its four 45° edges, measured from the diamond's
                    // center at the tile corner.
                    float xCornerOffset = halfTileSize - absX;
                    float yCornerOffset = halfTileSize - absY;
                    // 0.29289323 is 1 - 1/√2, the distance from the square cell's corner to the
                    // octagon's 45° cut. For tileSize 20, diamondExtent is about 5.86 px.
                    float diamondExtent = constants.tileSize * 0.29289323f;
                    float sumDist = (diamondExtent - Hlsl.Abs(xCornerOffset + yCornerOffset)) * invSqrt2;
                    float diffDist = (diamondExtent - Hlsl.Abs(xCornerOffset - yCornerOffset)) * invSqrt2;
                    outerDist = Hlsl.Min(sumDist, diffDist);
                }

                return outerDist;
            }

            /// <summary>
            /// The tile across the nearest edge from <paramref name="point"/>, in the same
            /// record form as <see cref="GetTile"/>.
            /// </summary>
            private Float4 GetEdgeNeighborTile(Float2 point)
            {
                Float2 latticeIndex = Hlsl.Round((point - constants.center) * constants.invTileSize);
                Float2 intraTileOffset = (point - constants.center) - latticeIndex * constants.tileSize;
                float absX = Hlsl.Abs(intraTileOffset.X);
                float absY = Hlsl.Abs(intraTileOffset.Y);
                float sumAbs = absX + absY;
                Float2 sign = new Float2(intraTileOffset.X >= 0f ? 1f : -1f, intraTileOffset.Y >= 0f ? 1f : -1f);

                float halfTileSize = constants.tileSize * 0.5f;

                // Inside an octagon: pick the tile across whichever edge is nearest.
                if (sumAbs <= constants.tileSize * invSqrt2)
                {
                    float xEdgeDist = halfTileSize - absX;
                    float yEdgeDist = halfTileSize - absY;
                    float innerDist = (constants.tileSize * invSqrt2 - sumAbs) * invSqrt2;

                    // Ties go to the diamond first, then to the X neighbor. This follows the same
                    // comparisons that make GetEdgeDistance's min, so the chosen neighbor always
                    // lies across the edge that produced edgeDistance.
                    if (innerDist <= xEdgeDist && innerDist <= yEdgeDist)
                    {
                        return MakeDiamond(latticeIndex, sign);
                    }
                    else if (xEdgeDist <= yEdgeDist)
                    {
                        return MakeOctagon(latticeIndex + new Float2(sign.X, 0f));
                    }
                    else
                    {
                        return MakeOctagon(latticeIndex + new Float2(0f, sign.Y));
                    }
                }
                else
                {
                    // Any pixel in a diamond is nearest to its own octagon's cut edge, so the
                    // neighbor is the octagon at the same lattice index.
                    return MakeOctagon(latticeIndex);
                }
            }

            private Float4 GetTileFlatColor(Float4 tile, Float2 scenePosition)
            {
                uint rngState = HlslRandom.PcgInitializedSeed(constants.seed, tile.XY);
                float jitterX = HlslRandom.PcgNextFloat(ref rngState) * 2f - 1f;
                float jitterY = HlslRandom.PcgNextFloat(ref rngState) * 2f - 1f;
                float lightness = HlslRandom.PcgNextFloat(ref rngState) * 2f - 1f;

                Float2 targetPoint = Hlsl.Floor(tile.ZW + new Float2(jitterX, jitterY) * constants.jitterAmount) + 0.5f;
                Float2 intraTileOffset = targetPoint - scenePosition;
                Float4 col = D2D.SampleInputAtOffset(0, intraTileOffset);

                float lightnessScale = 1f + lightness * constants.lightnessJitter;
                Float3 rgb = col.RGB * lightnessScale;

                return new Float4(rgb, col.A);
            }

            /// <summary>
            /// Per-tile bevel shading: a height field rising from each tile edge over
            /// <see cref="ShaderConstants.bevelRamp"/>, normal-mapped to a Lambert lighting
            /// term against the light direction and blended in by the bevel depth.
            /// </summary>
            private float GetBevelModulation(Float2 pixel, float edgeDistance)
            {
                if (constants.bevelDepth <= 0f)
                {
                    // No bevel: pass the tile color through untouched and skip the finite
                    // differences.
                    return 1f;
                }

                // GetHeight is sampled one pixel away in each direction, so a pixel is flat only
                // once edgeDistance exceeds the ramp by more than that pixel.
                if (edgeDistance > constants.bevelRamp + 1f)
                {
                    // Past the ramp plus the one-pixel sample distance the height field is
                    // flat; leave the tile interior unshaded.
                    return 1f;
                }
                else
                {
                    float lx0 = GetHeight(pixel - new Float2(1f, 0f));
                    float lx1 = GetHeight(pixel + new Float2(1f, 0f));
                    float lz0 = GetHeight(pixel - new Float2(0f, 1f));
                    float lz1 = GetHeight(pixel + new Float2(0f, 1f));
                    // These are central differences over two pixels. reliefGain scales them into
                    // the normal's tilt.
                    Float2 slope = new Float2(lx1 - lx0, lz1 - lz0) * constants.reliefGain;
                    Float3 normal = Hlsl.Normalize(new Float3(-slope.X, -slope.Y, 1f));
                    float lambert = Hlsl.Saturate(Hlsl.Dot(normal, constants.lightDirection));

                    // bevelDepth blends between no shading and the full Lambert term.
                    return Hlsl.Lerp(1f, 2f * lambert, constants.bevelDepth);
                }
            }

            /// <summary>Bevel height: 0 at the edge, 1 in the tile interior, ramping over <c>bevelRamp</c>.</summary>
            private float GetHeight(Float2 pixel)
            {
                float edgeDistance = GetEdgeDistance(pixel);
                return Hlsl.SmoothStep(0f, constants.bevelRamp, edgeDistance);
            }
        }
    }
}
