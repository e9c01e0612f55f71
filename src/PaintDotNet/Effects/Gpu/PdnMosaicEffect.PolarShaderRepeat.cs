/*
 * Renders a polar mosaic on the GPU: pixels are grouped into concentric rings of tiles around
 * constants.center, each ring cut into angular sectors, and each pixel takes the color of one
 * jittered source pixel chosen for its tile. Execute finds the pixel's tile with GetTile and seeds
 * a PCG generator from the tile's (sector, ring) pair so that every pixel of the tile makes the
 * same draws, then samples the input. The distance from GetEdgeDistance then drives three later
 * stages: smoothing against the tile across the nearest wall (GetEdgeNeighborTile and
 * GetTileFlatColor), grout blending, and a bevel lit from neighboring heights in
 * GetBevelModulation. All tuning values come from the shared constants.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Imaging;
using PaintDotNet.PropertySystem;
using System;
using CommunityToolkit.HighPerformance.Helpers;
using PaintDotNet.Rendering;
using PaintDotNet.Effects.Rendering;

namespace PaintDotNet.Effects.Gpu;
public sealed partial class PdnMosaicEffect
{
    [D2DInputCount(1)]
    [D2DInputComplex(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DOutputBuffer(D2D1BufferPrecision.Float32, D2D1ChannelDepth.Four)]
    [D2DRequiresScenePosition]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct MosaicPolarShader : IPixelShader<MosaicPolarShader>
    {
        /// <summary>
        /// Float approximations of π and 2π; angles are taken as Atan2 + pi so they run from 0 to
        /// 2π.
        /// </summary>
        private const float pi = 3.1415927f;
        private const float twoPi = 6.2831855f;

        public readonly ShaderConstants constants;

        static IPixelShaderTransformImpl IPixelShader<MosaicPolarShader>.CreateTransform(
            in MosaicPolarShader shader)
        {
            // The Direct2D transform is built from this shader instance, passed by reference.
            return new MosaicPolarShaderTransform(in shader);
        }

        public Float4 Execute()
        {
            // Scene position is used twice: to locate the tile, and at the end of sourceCenter to
            // turn an absolute source point into the relative offset that SampleInputAtOffset
            // takes.
            Float2 scenePosition = D2D.GetScenePosition().XY;
            Float2 pixelCenter = Hlsl.Floor(scenePosition);
            Float4 tile = GetTile(pixelCenter);

            // Seeding from tile.XY gives every pixel of a tile the same three draws.
            // GetTileFlatColor repeats these draws in the same order, so a neighbor's color
            // matches that neighbor's own pixels.
            uint tileSeed = HlslRandom.PcgInitializedSeed(constants.seed, tile.XY);
            // Each draw is doubled and shifted by -1 so the jitter is centered on zero.
            float jitterX = HlslRandom.PcgNextFloat(ref tileSeed) * 2f - 1f;
            float jitterY = HlslRandom.PcgNextFloat(ref tileSeed) * 2f - 1f;
            float lightnessJitter = HlslRandom.PcgNextFloat(ref tileSeed) * 2f - 1f;

            // Floor plus 0.5 lands on the center of the jittered source pixel; with jitterAmount 0
            // the tile samples the pixel that contains its geometric center.
            Float2 sourceCenter =
                Hlsl.Floor(tile.ZW + new Float2(jitterX, jitterY) * constants.jitterAmount) +
                Float2.One * 0.5f -
                scenePosition;
            Float4 color = D2D.SampleInputAtOffset(0, sourceCenter);

            float edgeDistance = GetEdgeDistance(pixelCenter);
            float groutCoverage = 0f;
            // Grout is skipped when its half width is not positive. Otherwise coverage is 1 at
            // edgeDistance up to groutInner and falls smoothly to 0 at groutOuter.
            if (constants.groutHalfWidth > 0f)
            {
                groutCoverage = 1f - Hlsl.SmoothStep(constants.groutInner, constants.groutOuter, edgeDistance);
            }

            float tileLightnessMultiplier = 1f + lightnessJitter * constants.lightnessJitter;
            Float3 tileColor = color.RGB * tileLightnessMultiplier;
            float tileAlpha = color.A;

            // Within half a pixel of a wall the color is blended with the tile on the other side.
            // SmoothStep(-0.5, 0.5, d) gives this tile weight 0.5 at d = 0 and about 0.84 at d =
            // 0.25.
            if (edgeDistance < 0.5f)
            {
                Float4 neighborTile = GetEdgeNeighborTile(pixelCenter, edgeDistance);
                Float4 neighborColor = GetTileFlatColor(neighborTile, scenePosition);
                float neighborBlend = Hlsl.SmoothStep(-0.5f, 0.5f, edgeDistance);
                tileColor = Hlsl.Lerp(neighborColor.RGB, tileColor, (Float3)neighborBlend);
                tileAlpha = Hlsl.Lerp(neighborColor.A, tileAlpha, neighborBlend);
            }

            Float3 beveledTileColor = tileColor * GetBevelModulation(pixelCenter, edgeDistance);
            // Per channel, the result is capped at the larger of the unbevelled color and 1, so
            // the bevel can brighten a channel up to 1 but no further unless the tile color
            // already exceeds 1.
            Float3 jitteredTileColor = Hlsl.Max(tileColor, Float3.One);
            return new Float4(
                Hlsl.Lerp(
                    Hlsl.Min(beveledTileColor, jitteredTileColor),
                    constants.groutColor,
                    (Float3)groutCoverage),
                tileAlpha);
        }

        /// <summary>
        /// Ring r gets about 2π(r + 0.5) sectors, so each arc at mid radius is about one tile long,
        /// and never fewer than 6; ring 1 gets round(9.42) = 9 and ring 2 gets 16.
        /// </summary>
        private static float GetRingSectorCount(float ring)
        {
            return Hlsl.Max(6f, Hlsl.Round(twoPi * (ring + 0.5f)));
        }

        /// <summary>
        /// Returns (sector, ring, tile center x, tile center y) in scene pixels. Points within one
        /// tile size of the center form a single disk tile, reported as sector 0, ring 0, with the
        /// center itself as its tile center.
        /// </summary>
        private Float4 GetTile(Float2 point)
        {
            Float2 rectilinear = (point - constants.center) * constants.invTileSize;
            float ring = Hlsl.Floor(Hlsl.Length(rectilinear));
            if (ring < 0.5f)
            {
                return new Float4(0f, 0f, constants.center.X, constants.center.Y);
            }

            float sectorCount = GetRingSectorCount(ring);
            float sectorArc = twoPi / sectorCount;
            // Sectors are counted from the negative X axis because the angle is shifted by pi into
            // 0..2π.
            float sector = Hlsl.Floor((Hlsl.Atan2(rectilinear.Y, rectilinear.X) + pi) / sectorArc);
            // Wraps sector into 0..sectorCount-1 for the case where float rounding puts the angle
            // at 2π and the floor lands on sectorCount.
            sector -= sectorCount * Hlsl.Floor(sector / sectorCount);

            // The tile center sits at the sector's middle angle and the ring's mid radius; for
            // example, ring 1 with tileSize 10 is at radius 15 px.
            float sectorAngle = (sector + 0.5f) * sectorArc - pi;
            float radius = (ring + 0.5f) * constants.tileSize;
            Float2 tileCenter = constants.center + radius * new Float2(Hlsl.Cos(sectorAngle), Hlsl.Sin(sectorAngle));
            return new Float4(sector, ring, tileCenter.X, tileCenter.Y);
        }

        /// <summary>
        /// Distance in pixels from point to the nearest wall of its tile, repeating GetTile's ring
        /// and sector math. It takes the smallest of the distances to the inner circle, the outer
        /// circle and the two sector rays, where each ray distance is the radius times the sine of
        /// the angle to that ray.
        /// </summary>
        private float GetEdgeDistance(Float2 point)
        {
            Float2 rectilinear = (point - constants.center) * constants.invTileSize;
            float radialDistance = Hlsl.Length(rectilinear);
            float ring = Hlsl.Floor(radialDistance);

            if (ring < 0.5f)
            {
                // The center disk has only an outer wall; half a tile from the center with
                // tileSize 10, this gives (1 - 0.5) * 10 = 5.
                return (1f - radialDistance) * constants.tileSize;
            }

            float sectorCount = GetRingSectorCount(ring);
            float sectorArc = twoPi / sectorCount;
            float angle = Hlsl.Atan2(rectilinear.Y, rectilinear.X) + pi;
            float sector = Hlsl.Floor(angle / sectorArc);
            sector -= sectorCount * Hlsl.Floor(sector / sectorCount);

            float angleInSector = angle - sector * sectorArc;
            float radialEdgeDistance = Hlsl.Min(radialDistance - ring, ring + 1f - radialDistance);
            float sideEdgeDistance = radialDistance * Hlsl.Min(Hlsl.Sin(angleInSector), Hlsl.Sin(sectorArc - angleInSector));
            return Hlsl.Min(radialEdgeDistance, sideEdgeDistance) * constants.tileSize;
        }

        /// <summary>
        /// Finds the nearest of the four walls, using the same measures as GetEdgeDistance, and
        /// returns the tile on the other side of it; in the center disk it always looks outward
        /// along the radius.
        /// </summary>
        private Float4 GetEdgeNeighborTile(Float2 point, float edgeDistance)
        {
            Float2 rectilinear = (point - constants.center) * constants.invTileSize;
            float rectilinearRadius = Hlsl.Length(rectilinear);
            // Guards the division at the exact center, where any direction will do.
            Float2 radialDirection = rectilinearRadius > 0.0001f
                ? rectilinear / (Float2)rectilinearRadius
                : new Float2(1f, 0f);
            float ring = Hlsl.Floor(rectilinearRadius);

            Float2 neighborDirection;
            if (ring < 0.5f)
            {
                neighborDirection = radialDirection;
            }
            else
            {
                float sectorCount = GetRingSectorCount(ring);
                float sectorArc = twoPi / sectorCount;
                float angle = Hlsl.Atan2(rectilinear.Y, rectilinear.X) + pi;
                float sector = Hlsl.Floor(angle / sectorArc);
                sector -= sectorCount * Hlsl.Floor(sector / sectorCount);

                float angleInSector = angle - sector * sectorArc;
                // tangentDirection points toward increasing angle, so the wall at the sector's
                // start angle lies along its negative.
                Float2 tangentDirection = new Float2(-radialDirection.Y, radialDirection.X);
                float wallDistanceNear = rectilinearRadius - ring;
                float wallDistanceFar = ring + 1f - rectilinearRadius;
                float wallDistanceOuter = rectilinearRadius * Hlsl.Sin(angleInSector);
                float wallDistanceInner = rectilinearRadius * Hlsl.Sin(sectorArc - angleInSector);
                float nearestWallDistance = Hlsl.Min(
                    Hlsl.Min(wallDistanceNear, wallDistanceFar),
                    Hlsl.Min(wallDistanceOuter, wallDistanceInner));

                // Exact float comparison works because nearestWallDistance is one of the four
                // values unchanged; ties go to the earlier branch.
                if (nearestWallDistance == wallDistanceNear)
                {
                    neighborDirection = -radialDirection;
                }
                else if (nearestWallDistance == wallDistanceFar)
                {
                    neighborDirection = radialDirection;
                }
                else if (nearestWallDistance == wallDistanceOuter)
                {
                    neighborDirection = -tangentDirection;
                }
                else
                {
                    neighborDirection = tangentDirection;
                }
            }

            // Stepping 2 * edgeDistance + 1 covers the distance to the wall, then the same
            // distance again plus one, which carries the point past the wall; for example, d = 0.3
            // steps 1.6.
            Float2 neighborPoint = point + neighborDirection * (2f * edgeDistance + 1f);
            return GetTile(neighborPoint);
        }

        /// <summary>
        /// Uses the same draw sequence and sampling as the start of Execute, without grout,
        /// neighbor blending or bevel.
        /// </summary>
        private Float4 GetTileFlatColor(Float4 tile, Float2 scenePosition)
        {
            uint tileSeed = HlslRandom.PcgInitializedSeed(constants.seed, tile.XY);
            float jitterX = HlslRandom.PcgNextFloat(ref tileSeed) * 2f - 1f;
            float jitterY = HlslRandom.PcgNextFloat(ref tileSeed) * 2f - 1f;
            float lightnessJitter = HlslRandom.PcgNextFloat(ref tileSeed) * 2f - 1f;

            Float2 sourceCenter =
                Hlsl.Floor(tile.ZW + new Float2(jitterX, jitterY) * constants.jitterAmount) +
                Float2.One * 0.5f -
                scenePosition;
            Float4 color = D2D.SampleInputAtOffset(0, sourceCenter);
            float tileLightnessMultiplier = 1f + lightnessJitter * constants.lightnessJitter;
            return new Float4(color.RGB * tileLightnessMultiplier, color.A);
        }

        /// <summary>
        /// Returns a brightness factor from diffuse lighting on a height field made from edge
        /// distance.
        /// </summary>
        private float GetBevelModulation(Float2 pixel, float edgeDistance)
        {
            if (constants.bevelDepth <= 0f)
            {
                return 1f;
            }

            // Beyond bevelRamp + 1 pixels from an edge, all four one-pixel neighbors sit on the
            // flat top where height is 1, so the gradient would be zero.
            if (edgeDistance > constants.bevelRamp + 1f)
            {
                return 1f;
            }

            float heightLeft = GetHeight(pixel - new Float2(1f, 0f));
            float heightRight = GetHeight(pixel + new Float2(1f, 0f));
            float heightUp = GetHeight(pixel - new Float2(0f, 1f));
            float heightDown = GetHeight(pixel + new Float2(0f, 1f));
            // Central differences of height, scaled by reliefGain, give the slope; the surface
            // normal is then (-gx, -gy, 1).
            Float2 gradient = new Float2(heightRight - heightLeft, heightDown - heightUp) * constants.reliefGain;
            float diffuse = Hlsl.Saturate(Hlsl.Dot(
                Hlsl.Normalize(new Float3(-gradient.X, -gradient.Y, 1f)),
                constants.lightDirection));
            // A diffuse value of 0.5 leaves color unchanged. With bevelDepth 1, diffuse 1 doubles
            // the color and diffuse 0 turns it black; bevelDepth 0.5 moves only halfway from 1
            // toward 2 * diffuse.
            return Hlsl.Lerp(1f, 2f * diffuse, constants.bevelDepth);
        }

        /// <summary>
        /// Height rises from 0 at a wall to 1 at bevelRamp pixels inside the tile.
        /// </summary>
        private float GetHeight(Float2 pixel)
        {
            return Hlsl.SmoothStep(0f, constants.bevelRamp, GetEdgeDistance(pixel));
        }
    }
}
