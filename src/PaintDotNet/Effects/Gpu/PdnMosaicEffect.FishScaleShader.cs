/*
 * Renders a fish-scale mosaic on the GPU. MosaicFishScaleShader maps each pixel to one disc, or
 * cap, in a grid of staggered rows. It colors the pixel from one jittered input sample per cap and
 * measures the distance to the two nearest cell edges. Those distances drive grout, anti-aliased
 * blending into the neighboring cap, and bevel lighting through MosaicEdgeShading. Every random
 * value is seeded from constants.seed and the cap's column and row, so all pixels of a cap share
 * one color, and GetTileFlatColor matches the color Execute computes for the same cap. The Impl
 * helpers upload packed cell data as a 1D resource texture and build line-shaped blur kernels.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Effects.Gpu;

public sealed partial class PdnMosaicEffect
    : PaintDotNet.Direct2D1.Effects.CustomEffect<PdnMosaicEffect.Props>
{
    private sealed unsafe partial class Impl
        : PaintDotNet.Direct2D1.Effects.CustomEffectImpl<PdnMosaicEffect.Props>
    {
        /// <summary>
        /// Wraps the pinned span in a 1D pixel-shader texture and assigns it to resource texture
        /// slot 1 of the mosaicPackedCells effect.
        /// </summary>
        private void UploadPackedCells(ReadOnlySpan<Vector4Float> cellData)
        {
            // The pointer is valid only inside this block, so the texture is built and assigned
            // before the span is unpinned.
            fixed (Vector4Float* cellDataPtr = &cellData.GetPinnableReference())
            using (PaintDotNet.Direct2D1.Effects.PixelShaderResourceTexture1D cellDataTexture =
                new PaintDotNet.Direct2D1.Effects.PixelShaderResourceTexture1D(
                    new PaintDotNet.ExtentPtr<Vector4Float>(cellDataPtr, cellData.Length),
                    default(PaintDotNet.Direct2D1.TextureFilter),
                    default(PaintDotNet.Direct2D1.ExtendMode)))
            {
                this.mosaicPackedCells.Effect.Properties.ResourceTexture(1).SetValue(cellDataTexture);
            }
        }

        /// <summary>
        /// Builds a one-dimensional kernel along direction for blur pass passIndex. Any missing
        /// passes up to that index are created first, so indices stay contiguous.
        /// </summary>
        private void SetLineKernel(int passIndex, Vector2Double direction, double radius)
        {
            while (blurPasses.Count <= passIndex)
            {
                blurPasses.Add(new PaintDotNet.Direct2D1.EffectTransform<PaintDotNet.Direct2D1.Effects.SampledKernelBlurEffect>(
                    new PaintDotNet.Direct2D1.Effects.SampledKernelBlurEffect(this.EffectContext),
                    true));
            }

            // The radius is given in full-resolution pixels and converted to the prefiltered
            // image's scale.
            radius /= blurPrefilterScale;
            int sampleCount = (int)Math.Ceiling(radius);

            using var kernel = PaintDotNet.Collections.PooledNativeList<KernelSample>.Get(2 * sampleCount + 1);
            for (int x = -sampleCount; x <= sampleCount; ++x)
            {
                double absX = Math.Abs(x);
                // Taps within radius get weight 1, and the outermost tap gets the fractional
                // remainder. For example, radius 2.5 gives sampleCount 3 and 7 taps: |x| ≤ 2 weigh
                // 1, and |x| = 3 weighs 1 − 0.5 = 0.5. Radius 0 gives a single tap of weight 1.
                double weight = 1.0 - (absX - Math.Min(absX, radius));
                kernel.Add(new KernelSample(x * direction, weight));
            }

            // The pooled kernel list is returned to its pool when the method exits, after this
            // assignment.
            blurPasses[passIndex].Effect.Properties.Kernel.SetValue(kernel);
        }
    }

    /// <summary>
    /// Turns edge distances in pixels into a lighting multiplier that makes each cap look bevelled.
    /// </summary>
    private static class MosaicEdgeShading
    {
        /// <summary>
        /// Result is Lerp(1, 2·sunlight, bevelDepth), so a bevelDepth of 0 or less, or a pixel
        /// deeper than bevelRamp + 1 inside the cell, is left unchanged at 1.
        /// </summary>
        public static float GetBevelModulation(
            float distance1,
            Float2 outward1,
            float distance2,
            Float2 outward2,
            ShaderConstants constants)
        {
            if (constants.bevelDepth <= 0.0f)
            {
                return 1.0f;
            }

            // Past the relief band the cap top needs no gradients.
            if (distance1 > constants.bevelRamp + 1.0f)
            {
                return 1.0f;
            }

            // Height one pixel along each axis, always measured against both relevant edges.
            const float OnePixelOrtho = 1.0f;
            // Central differences of the height field one pixel on each side give its gradient.
            // Both edges are passed so corners slope toward each of them.
            float heightW = GetTapHeight(new Float2(-OnePixelOrtho, 0.0f), distance1, outward1, distance2, outward2, constants.bevelRamp);
            float heightE = GetTapHeight(new Float2(OnePixelOrtho, 0.0f), distance1, outward1, distance2, outward2, constants.bevelRamp);
            float heightN = GetTapHeight(new Float2(0.0f, -OnePixelOrtho), distance1, outward1, distance2, outward2, constants.bevelRamp);
            float heightS = GetTapHeight(new Float2(0.0f, OnePixelOrtho), distance1, outward1, distance2, outward2, constants.bevelRamp);

            Float2 gradient = new Float2(heightE - heightW, heightS - heightN) * constants.reliefGain;
            // The surface normal (−gx, −gy, 1) is normalized and dotted with the light, and the
            // result is clamped to [0, 1].
            float sunlight = Hlsl.Saturate(Hlsl.Dot(Hlsl.Normalize(new Float3(-gradient.X, -gradient.Y, 1.0f)), constants.lightDirection));

            return Hlsl.Lerp(1.0f, 2.0f * sunlight, constants.bevelDepth);
        }

        /// <summary>
        /// Moving the tap by tapOffset changes the distance to each edge line by its projection on
        /// that edge's outward normal. Abs folds points past an edge back into positive height. The
        /// smaller distance then ramps from 0 at the edge to 1 at bevelRamp pixels inside.
        /// </summary>
        private static float GetTapHeight(
            Float2 tapOffset,
            float distance1,
            Float2 outward1,
            float distance2,
            Float2 outward2,
            float bevelRamp)
        {
            float heightOne = Hlsl.Abs(distance1 - Hlsl.Dot(tapOffset, outward1));
            float heightTwo = Hlsl.Abs(distance2 - Hlsl.Dot(tapOffset, outward2));
            return Hlsl.SmoothStep(0.0f, bevelRamp, Hlsl.Min(heightOne, heightTwo));
        }
    }

    /// <summary>
    /// Renders the fish scale field in a single pass. Each output pixel names its own cap.
    /// </summary>
    [D2DInputCount(1)]
    [D2DInputComplex(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DOutputBuffer(D2D1BufferPrecision.Float32, D2D1ChannelDepth.Four)]
    [D2DRequiresScenePosition]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct MosaicFishScaleShader : PaintDotNet.Direct2D1.Effects.IPixelShader<MosaicFishScaleShader>
    {
        /// <summary>
        /// Disc radius and row spacing in tile units. GetTile repeats the same literals.
        /// </summary>
        private const float radius = 0.77272725f;
        public const float RowStep = 0.47727272f;
        /// <summary>
        /// Tile units that GetTile subtracts from a cap center's Y before converting it to scene
        /// pixels, so the color is sampled above the disc center.
        /// </summary>
        private const float sampleLift = 0.44230688f;

        static PaintDotNet.Direct2D1.Effects.IPixelShaderTransformImpl PaintDotNet.Direct2D1.Effects.IPixelShader<PdnMosaicEffect.MosaicFishScaleShader>.CreateTransform(in PdnMosaicEffect.MosaicFishScaleShader shader)
            => new PdnMosaicEffect.MosaicFishScaleShaderTransform(shader);

        public readonly ShaderConstants constants;

        public Float4 Execute()
        {
            Float2 scenePosition = D2D.GetScenePosition().XY;
            // All geometry uses the pixel's integer corner, so neighboring lookups land on whole
            // pixels.
            Float2 lattice = Hlsl.Floor(scenePosition);
            Float4 cap = GetTile(lattice);

            Float2 castCenter = (lattice - constants.center) * constants.invTileSize;
            float row = cap.Y;
            // Rebuilds the cap's disc center in tile units, matching the ZW that GetRowDisc
            // produced before GetTile converted it.
            Float2 capCenter = new Float2(cap.X + GetRowOffset(row), row * RowStep);
            Float2 centerOffset = castCenter - capCenter;
            float centerDistanceSquared = Hlsl.Dot(centerOffset, centerOffset);
            float distanceToCenter = Hlsl.Sqrt(centerDistanceSquared);

            // Signed distance from the pixel inside its own disc rim: positive inside, zero on the
            // rim.
            float nearestDistance = radius - distanceToCenter;
            // At the exact center the direction is undefined, so a fixed upward normal avoids
            // dividing by zero.
            Float2 nearestOutward = distanceToCenter > 0.0001f
                ? centerOffset / distanceToCenter
                : new Float2(0.0f, -1.0f);
            float secondDistance = float.MaxValue;
            Float2 secondOutward = default(Float2);

            // Only the nearest and second nearest distance matter, so no list is kept.
            for (float offset = -1.0f; offset <= 1.0f; offset += 2.0f)
            {
                Float2 seatOffset = castCenter - (capCenter + new Float2(offset, 0.0f));
                // Same-row neighbors are exactly 1 apart, so this equals 0.5 − dot(p − c, d). That
                // is the signed distance to the bisector between the two centers, with normal d.
                // At the cap center it is 0.5.
                float seatDistance = (Hlsl.Dot(seatOffset, seatOffset) - centerDistanceSquared) / 2.0f;

                if (seatDistance < nearestDistance)
                {
                    secondDistance = nearestDistance;
                    secondOutward = nearestOutward;
                    nearestDistance = seatDistance;
                    nearestOutward = new Float2(offset, 0.0f);
                }
                else if (seatDistance < secondDistance)
                {
                    secondDistance = seatDistance;
                    secondOutward = new Float2(offset, 0.0f);
                }
            }

            // Full discs on the two adjacent rows.
            const int AdjacentRowRange = 2;
            // GetTile prefers higher rows, so discs in rows +1 and +2 lie over this cap and clip
            // it with their rims.
            for (float rowOffset = 1.0f; rowOffset <= AdjacentRowRange; rowOffset++)
            {
                // Rounding picks the nearest column in that row; the loop below also checks the
                // columns on either side.
                Float4 neighbor = GetRowDisc(castCenter, row + rowOffset);
                for (float columnOffset = -1.0f; columnOffset <= 1.0f; columnOffset++)
                {
                    Float2 neighborEdgeOffset = castCenter - (neighbor.ZW + new Float2(columnOffset, 0.0f));
                    float neighborDistance = Hlsl.Length(neighborEdgeOffset);
                    float boundaryDistance = neighborDistance - radius;

                    if (boundaryDistance < nearestDistance)
                    {
                        secondDistance = nearestDistance;
                        secondOutward = nearestOutward;
                        nearestDistance = boundaryDistance;
                        // The outward normal points from the pixel toward the covering neighbor's
                        // center.
                        nearestOutward = -neighborEdgeOffset / neighborDistance;
                    }
                    else if (boundaryDistance < secondDistance)
                    {
                        secondDistance = boundaryDistance;
                        secondOutward = -neighborEdgeOffset / neighborDistance;
                    }
                }
            }

            // Converts both distances from tile units to pixels for grout, blending and bevel.
            nearestDistance *= constants.tileSize;
            secondDistance *= constants.tileSize;

            float unclippedCellDistance = nearestDistance;
            // The three draws must stay in this order to match GetTileFlatColor. rotationJitter
            // shifts the sample in X, translateXJitter in Y, and translateYJitter scales
            // lightness.
            uint seed = HlslRandom.PcgInitializedSeed(constants.seed, cap.XY);
            float rotationJitter = HlslRandom.PcgNextFloat(ref seed) * 2.0f - 1.0f;
            float translateXJitter = HlslRandom.PcgNextFloat(ref seed) * 2.0f - 1.0f;
            float translateYJitter = HlslRandom.PcgNextFloat(ref seed) * 2.0f - 1.0f;

            // The jittered sample point is snapped to a pixel center. The current position is
            // subtracted because SampleInputAtOffset takes an offset.
            Float2 colorOffset =
                Hlsl.Floor(cap.ZW + new Float2(rotationJitter, translateXJitter) * constants.jitterAmount)
              + 0.5f
              - scenePosition;

            Float4 tileColor = D2D.SampleInputAtOffset(0, colorOffset);

            float groutBlend = 0.0f;
            // Grout is 1 inside groutInner pixels of the nearest edge and fades to 0 at
            // groutOuter. With groutHalfWidth at 0 or below, no grout is drawn.
            if (constants.groutHalfWidth > 0.0f)
            {
                groutBlend =
                    1.0f - Hlsl.SmoothStep(
                        constants.groutInner,
                        constants.groutOuter,
                        unclippedCellDistance);
            }

            float lightnessJitter = 1.0f + translateYJitter * constants.lightnessJitter;
            Float3 tileRgb = tileColor.RGB * lightnessJitter;
            float tileAlpha = tileColor.A;

            // Near the cell's border, blend towards the flat color of the cap across the nearest edge.
            if (unclippedCellDistance < 0.5f)
            {
                // Steps along the outward normal by 2d + 1 pixels to land past the edge. For
                // example, d = 0.25 gives 1.5 pixels and d = 0 gives 1 pixel.
                Float2 collisionPosition = lattice + nearestOutward * (2.0f * unclippedCellDistance + 1.0f);
                Float4 collisionCap = GetTile(collisionPosition);
                Float4 collisionColor = GetTileFlatColor(collisionCap, scenePosition);
                // Weight is 0 at d = −0.5, 0.5 on the edge and 1 at d = 0.5, which anti-aliases
                // the boundary.
                float brightCapProximity = Hlsl.SmoothStep(-0.5f, 0.5f, unclippedCellDistance);

                tileRgb =
                    Hlsl.Lerp(collisionColor.RGB, tileRgb, brightCapProximity);
                tileAlpha =
                    Hlsl.Lerp(collisionColor.A, tileAlpha, brightCapProximity);
            }

            float edgeShading = PdnMosaicEffect.MosaicEdgeShading.GetBevelModulation(
                nearestDistance,
                nearestOutward,
                secondDistance,
                secondOutward,
                constants);
            Float3 markedTileRgb = tileRgb * edgeShading;
            // Bevel brightening is capped at 1 per channel, or at the unshaded value if a channel
            // already exceeds 1. For example, 0.8 × 1.5 becomes 1, and 1.4 × 1.5 stays at 1.4.
            // Darkening passes through. Grout blends only RGB, and alpha is left untouched.
            Float3 maxedColor = Hlsl.Max(tileRgb, new Float3(1.0f, 1.0f, 1.0f));

            return new Float4(
                Hlsl.Lerp(
                    Hlsl.Min(markedTileRgb, maxedColor),
                    constants.groutColor,
                    groutBlend),
                tileAlpha);
        }

        private static float GetRowOffset(float row)
        {
            // row mod 2, computed with Floor so negative rows work: row −1 gives 1 and is shifted.
            // Even rows are offset 0 and odd rows 0.5.
            return (row - 2.0f * Hlsl.Floor(row / 2.0f)) < 0.5f ? 0.0f : 0.5f;
        }
        /// <summary>
        /// Takes a point in tile units. Returns (column, row, center X, center Y), with the center
        /// also in tile units.
        /// </summary>
        private static Float4 GetRowDisc(Float2 lattice, float row)
        {
            float centerX = Hlsl.Round(lattice.X - GetRowOffset(row));
            return new Float4(centerX, row, centerX + GetRowOffset(row), row * RowStep);
        }

        // One cap per point, found in a constant five rows.
        private Float4 GetTile(Float2 point)
        {
            Float2 castCenter = (point - constants.center) * constants.invTileSize;
            // The highest row whose disc can reach this Y. The scan goes down from there, so the
            // first containing disc, the one with the highest row, wins and overlaps the rows
            // below it. If no disc contains the point, the row four below is returned.
            float unclippedBaryCenter = Hlsl.Floor((castCenter.Y + 0.77272725f) / 0.47727272f);

            Float4 returnValue = GetRowDisc(castCenter, unclippedBaryCenter - 4.0f);
            for (float rowOffset = 0.0f; rowOffset <= 4.0f; rowOffset++)
            {
                Float4 rowDisc = GetRowDisc(castCenter, unclippedBaryCenter - rowOffset);
                Float2 centerOffset = castCenter - rowDisc.ZW;

                if (Hlsl.Dot(centerOffset, centerOffset) <= 0.77272725f * 0.77272725f)
                {
                    returnValue = rowDisc;
                    break;
                }
            }

            // Converts the chosen center, lifted by sampleLift, back to scene pixels. XY keeps the
            // column and row used for seeding.
            Float2 returnPoint = (returnValue.ZW - new Float2(0.0f, sampleLift)) * constants.tileSize + constants.center;
            return new Float4(returnValue.X, returnValue.Y, returnPoint.X, returnPoint.Y);
        }

        /// <summary>
        /// Repeats Execute's color sampling for another cap, without grout, edge blending or bevel.
        /// It is used for the neighbor across an edge.
        /// </summary>
        private Float4 GetTileFlatColor(Float4 tile, Float2 scenePosition)
        {
            uint seed = HlslRandom.PcgInitializedSeed(constants.seed, tile.XY);
            float rotationJitter = HlslRandom.PcgNextFloat(ref seed) * 2.0f - 1.0f;
            float translateXJitter = HlslRandom.PcgNextFloat(ref seed) * 2.0f - 1.0f;
            float translateYJitter = HlslRandom.PcgNextFloat(ref seed) * 2.0f - 1.0f;

            Float2 colorOffset =
                Hlsl.Floor(tile.ZW + new Float2(rotationJitter, translateXJitter) * constants.jitterAmount)
              + 0.5f
              - scenePosition;

            Float4 tileColor = D2D.SampleInputAtOffset(0, colorOffset);
            float lightnessJitter = 1.0f + translateYJitter * constants.lightnessJitter;

            return new Float4(tileColor.RGB * lightnessJitter, tileColor.A);
        }
    }
}
