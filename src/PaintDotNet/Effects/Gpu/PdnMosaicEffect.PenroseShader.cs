/*
 * Renders a rhombus-tile mosaic on the GPU. Each pixel is mapped into tile units and located in a
 * rhombus spanned by two of five unit directions 72 degrees apart. It then takes the input color
 * sampled, with seeded jitter, near that rhombus's center. Distances to the rhombus edges drive a
 * half-pixel blend with the neighbouring tile, the grout color and the bevel shading. The
 * packed-cells shader gets an unmanaged entry point that creates its Direct2D effect, and its
 * transform tells Direct2D how far around a rectangle input pixels may be read.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Effects;
using PaintDotNet.Effects.Gpu;
using PaintDotNet.Rendering;

namespace PaintDotNet.Effects.Gpu;

public sealed partial class PdnMosaicEffect : CustomEffect<PdnMosaicEffect.Props>
{
    internal readonly partial struct MosaicPackedCellsShader
    {
        /// <summary>
        /// Stdcall entry point callable from native code, which builds the Direct2D pixel shader
        /// effect for this shader type and passes it back through effectImpl.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffectEntry(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<MosaicPackedCellsShader>(effectImpl);
        }
    }

    private sealed class MosaicPackedCellsShaderTransform(in MosaicPackedCellsShader shader) : RefTrackedObject, IPixelShaderTransformImpl
    {
        /// <summary>
        /// Widest reach of any sample, in pixels, with two pixels of margin; for example tileSize
        /// 10, maxSampleCells 2 and jitterAmount 3 give ceil(23) + 2 = 25.
        /// </summary>
        private readonly int maxSampleOffset = (int)Math.Ceiling(shader.constants.tileSize * shader.maxSampleCells + shader.constants.jitterAmount) + 2;

        public void MapInputRectsToOutputRect(
            ReadOnlySpan<RectInt32> inputRects,
            ReadOnlySpan<RectInt32> inputOpaqueSubRects,
            out RectInt32 outputRect,
            out RectInt32 outputOpaqueSubRect)
        {
            ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1, "inputRects.Length");

            MapInvalidRect(0, inputRects[0], out outputRect);
            // Zero means the output claims no region that is known to be opaque.
            outputOpaqueSubRect = RectInt32.Zero;
        }

        public void MapOutputRectToInputRects(
            RectInt32 outputRect,
            Span<RectInt32> inputRects)
        {
            ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1, "inputRects.Length");

            // Sampling reaches equally far in every direction, so the same inflation serves both
            // the forward and the reverse mapping.
            MapInvalidRect(0, outputRect, out inputRects[0]);
        }

        public void MapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
        {
            // Inflating in 64 bits keeps edges near the int range from overflowing before the
            // result is clipped to the logically infinite rect and narrowed back.
            RectInt64 outRect64 = RectInt64.Inflate(invalidInputRect, maxSampleOffset, maxSampleOffset);
            invalidOutputRect = (RectInt32)RectInt64.Intersect(outRect64, RectInt32.LogicallyInfinite);
        }
    }

    [D2DInputCount(1)]
    [D2DInputComplex(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DOutputBuffer(D2D1BufferPrecision.Float32, D2D1ChannelDepth.Four)]
    [D2DGeneratedPixelShaderDescriptor]
    [D2DRequiresScenePosition]
    [AutoConstructor]
    internal readonly partial struct MosaicPenroseShader
        : IPixelShader<MosaicPenroseShader>
    {
        public readonly ShaderConstants constants;
        /// <summary>
        /// Per-direction values, picked by index through GetGamma.
        /// </summary>
        private readonly float gamma0;
        private readonly float gamma1;
        private readonly float gamma2;
        private readonly float gamma3;
        private readonly float gamma4;

        /// <summary>
        /// Components of unit vectors at 72 and 144 degrees; with their mirrored forms and (1, 0)
        /// they give the five grid directions.
        /// </summary>
        private const float cos72 = 0.309017f;
        private const float sin72 = 0.95105654f;
        private const float cos144 = -0.809017f;
        private const float sin144 = 0.58778524f;

        public const float ThinInradius = 0.29389262f;

        static IPixelShaderTransformImpl IPixelShader<MosaicPenroseShader>.CreateTransform(in MosaicPenroseShader shader)
            => new MosaicPenroseShaderTransform(shader);

        public Float4 Execute()
        {
            Float2 position = D2D.GetScenePosition().XY;
            Float2 pixel = Hlsl.Floor(position);
            // Integer pixel position expressed in tile units relative to the configured center.
            Float2 c = (pixel - constants.center) * constants.invTileSize;
            // XY is a rhombus corner in tile units; Z and W are the direction indices of its two
            // sides.
            Float4 rhomb = FindRhomb(c);

            Float2 bigDir = GetGridDirection(rhomb.Z);
            Float2 thinDir = GetGridDirection(rhomb.W);
            float cross = Cross(bigDir, thinDir);
            float pseudoCross = cross >= 0.0f ? 1.0f : -1.0f;
            // Pixel distance between opposite edges of the rhombus, because sides of unit length
            // meet with height |cross|; directions 0 and 1 with tileSize 20 give 0.951 * 20, about
            // 19 px.
            float characteristic = Hlsl.Abs(cross) * constants.tileSize;
            Float2 relCenter = c - rhomb.XY;
            // Cramer's rule solves relCenter = bigT * bigDir + thinT * thinDir, so each coordinate
            // runs from 0 to 1 across the rhombus.
            float bigT = Cross(relCenter, thinDir) / cross;
            float thinT = Cross(bigDir, relCenter) / cross;

            Float2 anchor = rhomb.XY + (bigDir + thinDir) * 0.5f;
            Float2 tileCenterPixel = (anchor * constants.tileSize) + constants.center;
            Float4 tile = new Float4(anchor.X, anchor.Y, tileCenterPixel.X, tileCenterPixel.Y);

            // Each vector is a unit normal to one pair of edges, with its sign flipped by
            // pseudoCross so that it points from the 0 edge toward the 1 edge.
            Float2 bigPerpInward = new Float2(thinDir.Y, -thinDir.X) * pseudoCross;
            Float2 thinPerpInward = new Float2(-bigDir.Y, bigDir.X) * pseudoCross;
            float edgeDistance;
            Float2 perpToNearestEdgeInward;
            // Picks whichever of the two parallel edges is closer; the vector kept points across
            // that edge, away from this rhombus.
            if (bigT <= 1.0f - bigT)
            {
                edgeDistance = bigT * characteristic;
                perpToNearestEdgeInward = -bigPerpInward;
            }
            else
            {
                edgeDistance = (1.0f - bigT) * characteristic;
                perpToNearestEdgeInward = bigPerpInward;
            }

            float thinEdgeDistance;
            Float2 thinPerpToNearestEdgeInward;
            if (thinT <= 1.0f - thinT)
            {
                thinEdgeDistance = thinT * characteristic;
                thinPerpToNearestEdgeInward = -thinPerpInward;
            }
            else
            {
                thinEdgeDistance = (1.0f - thinT) * characteristic;
                thinPerpToNearestEdgeInward = thinPerpInward;
            }

            // Swaps so that edgeDistance holds the nearer edge overall and thinEdgeDistance the
            // other one.
            if (thinEdgeDistance < edgeDistance)
            {
                float tempDist = edgeDistance;
                Float2 tempPerp = perpToNearestEdgeInward;
                edgeDistance = thinEdgeDistance;
                perpToNearestEdgeInward = thinPerpToNearestEdgeInward;
                thinEdgeDistance = tempDist;
                thinPerpToNearestEdgeInward = tempPerp;
            }

            // Seeding from the anchor gives every pixel of a tile the same draws, so the tile
            // stays one color; the order of the three draws fixes which value each one gets.
            uint state = HlslRandom.PcgInitializedSeed(constants.seed, tile.XY);
            float jitterX = (HlslRandom.PcgNextFloat(ref state) * 2.0f) - 1.0f;
            float jitterY = (HlslRandom.PcgNextFloat(ref state) * 2.0f) - 1.0f;
            float lightnessNoise = (HlslRandom.PcgNextFloat(ref state) * 2.0f) - 1.0f;
            // Flooring and adding 0.5 hits a pixel center, and point filtering then returns that
            // exact pixel.
            Float2 samplePosition = Hlsl.Floor(tile.ZW + (new Float2(jitterX, jitterY) * constants.jitterAmount)) + new Float2(0.5f, 0.5f);
            Float2 sampleOffset = samplePosition - position;
            Float4 tileColor = D2D.SampleInputAtOffset(0, sampleOffset);

            float groutMask = 0.0f;
            if (constants.groutHalfWidth > 0.0f)
            {
                // Mask is 1 near the edge and fades to 0 between groutInner and groutOuter; a zero
                // half-width skips grout entirely.
                groutMask = 1.0f - Hlsl.SmoothStep(constants.groutInner, constants.groutOuter, edgeDistance);
            }

            // For example, noise 0.5 with lightnessJitter 0.2 scales the color by 1.1.
            float lightness = 1.0f + (lightnessNoise * constants.lightnessJitter);
            Float3 flatRgb = tileColor.RGB * lightness;
            float flatAlpha = tileColor.A;

            if (edgeDistance < 0.5f)
            {
                // Stepping 2d + 1 pixels across the edge lands d + 1 beyond it; for d = 0.2 that
                // is a 1.4-pixel step.
                Float2 parentAnchor = pixel + (perpToNearestEdgeInward * (2.0f * edgeDistance + 1.0f));
                Float4 parentTile = GetTile(parentAnchor);
                Float4 parentTileColor = GetTileFlatColor(parentTile, position);
                // Here d is below 0.5, so the blend weight lies between 0.5 and 1; exactly on the
                // edge the two tiles mix half and half.
                float flatBlend = Hlsl.SmoothStep(-0.5f, 0.5f, edgeDistance);
                flatRgb = Hlsl.Lerp(parentTileColor.RGB, flatRgb, flatBlend);
                flatAlpha = Hlsl.Lerp(parentTileColor.A, flatAlpha, flatBlend);
            }

            float bevelModulation = MosaicEdgeShading.GetBevelModulation(edgeDistance, perpToNearestEdgeInward, thinEdgeDistance, thinPerpToNearestEdgeInward, constants);

            Float3 litTile = flatRgb * bevelModulation;
            // Bevel light may brighten up to 1.0 but no further: flat 0.8 times 1.5 is clipped to
            // 1.0, while flat 1.2 stays capped at 1.2.
            Float3 litCeiling = Hlsl.Max(flatRgb, Float3.One);
            Float3 grouted = Hlsl.Lerp(Hlsl.Min(litTile, litCeiling), constants.groutColor, groutMask);
            return new Float4(grouted, flatAlpha);
        }

        /// <summary>
        /// Maps a direction index stored as a float to a unit vector, with thresholds at half steps
        /// so that values near an integer pick that index; 2 gives (cos144, sin144).
        /// </summary>
        private static Float2 GetGridDirection(float m)
        {
            if (m < 0.5f)
            {
                return new Float2(1.0f, 0.0f);
            }

            if (m < 1.5f)
            {
                return new Float2(cos72, sin72);
            }

            if (m < 2.5f)
            {
                return new Float2(cos144, sin144);
            }

            if (m < 3.5f)
            {
                return new Float2(cos144, -sin144);
            }

            return new Float2(cos72, -sin72);
        }

        private float GetGamma(float m)
        {
            if (m < 0.5f)
            {
                return gamma0;
            }

            if (m < 1.5f)
            {
                return gamma1;
            }

            if (m < 2.5f)
            {
                return gamma2;
            }

            if (m < 3.5f)
            {
                return gamma3;
            }

            return gamma4;
        }

        /// <summary>
        /// Z component of the 2D cross product; its sign gives the turn from a to b.
        /// </summary>
        private static float Cross(Float2 a, Float2 b)
        {
            return (a.X * b.Y) - (a.Y * b.X);
        }
    }
}
