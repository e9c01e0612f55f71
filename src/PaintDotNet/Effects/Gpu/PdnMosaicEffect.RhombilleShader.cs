/*
 * Renders a rhombus mosaic on the GPU through Direct2D, next to the factory entry point and
 * rect-mapping transform of a related mosaic shader. Each pixel is converted to lattice units and
 * assigned to the nearest hexagon center, then to one of three rhombi in that hexagon. The rhombus
 * key seeds a random jitter and lightness, and the tile color is read from the input that matches
 * the rhombus orientation. Distances to the rhombus walls then drive grout, a bevel and a blend
 * with the neighbouring tile. The transform grows Direct2D's rectangles so those offset samples
 * stay within the mapped area.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Effects.Gpu;

public sealed partial class PdnMosaicEffect
    : CustomEffect<PdnMosaicEffect.Props>
{
    internal readonly partial struct MosaicPythagoreanShader
    {
        /// <summary>
        /// Native code calls this as the effect factory with the stdcall convention; it writes the
        /// new effect through effectImpl and returns ComputeSharp's int status.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<MosaicPythagoreanShader>(effectImpl);
        }
    }

    private sealed class MosaicPythagoreanShaderTransform
        : RefTrackedObject
        , IPixelShaderTransformImpl
    {
        /// <summary>
        /// Pixel margin each rect is grown by: half a tile plus the jitter, rounded up, plus two
        /// pixels. For example, tileSize 20 and jitterAmount 3 give ceil(10 + 3) + 2 = 15.
        /// </summary>
        private readonly int maxSampleOffset;

        public MosaicPythagoreanShaderTransform(
            in MosaicPythagoreanShader shader)
        {
            this.maxSampleOffset = (int)Math.Ceiling(
                (shader.constants.tileSize * 0.5) + shader.constants.jitterAmount) + 2;
        }

        public void MapInputRectsToOutputRect(
            ReadOnlySpan<RectInt32> inputRects,
            ReadOnlySpan<RectInt32> inputOpaqueSubRects,
            out RectInt32 outputRect,
            out RectInt32 outputOpaqueSubRect)
        {
            // Exactly two inputs are mapped; any other count throws.
            ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 2);

            RectInt32 targetMap0;
            MapInvalidRect(0, inputRects[0], out targetMap0);

            RectInt32 targetMap1;
            MapInvalidRect(1, inputRects[1], out targetMap1);

            // Output covers the union of both inputs grown by the margin, and a zero opaque rect
            // is reported, so no part is claimed opaque.
            outputRect = RectInt32.Union(targetMap0, targetMap1);
            outputOpaqueSubRect = RectInt32.Zero;
        }

        public void MapOutputRectToInputRects(
            RectInt32 outputRect,
            Span<RectInt32> inputRects)
        {
            ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 2);

            RectInt32 sourceMap;
            // Every input needs the same area around the output, so one rect is mapped with index
            // 0 and copied into every entry.
            MapInvalidRect(0, outputRect, out sourceMap);

            inputRects.Fill(sourceMap);
        }

        public void MapInvalidRect(
            int inputIndex,
            RectInt32 invalidInputRect,
            out RectInt32 invalidOutputRect)
        {
            // Works in 64 bits so inflating a rect near the int limits cannot overflow, then
            // clamps to the logically infinite rect before narrowing back. The input index does
            // not change the result.
            RectInt64 inputRect = (RectInt64)invalidInputRect;
            RectInt64 targetRect = RectInt64.Inflate(inputRect, this.maxSampleOffset, this.maxSampleOffset);

            RectInt64 invalidOutputRect2 = RectInt64.Intersect(targetRect, (RectInt64)RectInt32.LogicallyInfinite);
            invalidOutputRect = (RectInt32)invalidOutputRect2;
        }
    }

    // A rhombus tiling: each hexagonal cell is divided into three 60-degree rhombi.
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
        /// <summary>
        /// Hexagon centers are 1 apart in lattice units, so invSqrt3 is also the rhombus edge
        /// length and the hexagon circumradius.
        /// </summary>
        private const float sqrt3 = 1.7320508f;
        private const float invSqrt3 = 0.57735026f;
        private const float halfSqrt3 = 0.8660254f;
        private const float side = 0.57735026f;

        public readonly ShaderConstants constants;

        static IPixelShaderTransformImpl IPixelShader<MosaicRhombilleShader>.CreateTransform(
            in MosaicRhombilleShader shader)
        {
            return new MosaicRhombilleShaderTransform(in shader);
        }

        public Float4 Execute()
        {
            // Reading the scene position needs D2DRequiresScenePosition. Flooring snaps to the
            // pixel corner, so all wall distances and the neighbour lookup use whole pixels.
            Float2 scenePosition = D2D.GetScenePosition().XY;
            Float2 pixel = Hlsl.Floor(scenePosition);

            // One lattice unit equals tileSize pixels.
            Float2 lattice = (pixel - constants.center) * constants.invTileSize;
            Float4 packedCell = GetHexCell(lattice);

            Float2 delta = lattice - packedCell.ZW;
            float orientation = GetOrientation(delta);
            Float2 spokeA = GetSpoke(orientation);
            // spokeB is the next spoke in 0, 1, 2 order, wrapping 2 to 0; the rhombus lies between
            // spokeA and spokeB.
            Float2 spokeB = GetSpoke(orientation < 1.5f ? orientation + 1.0f : 0.0f);

            // Adjacent spokes are 120 degrees apart, so Cross is sqrt3/2 and the determinant is
            // 0.5 for every orientation. Dividing by it solves delta = S*invSqrt3*spokeA +
            // T*invSqrt3*spokeB, so S and T run from 0 to 1 across the rhombus.
            float determinant = invSqrt3 * Cross(spokeA, spokeB);
            float stripeS = Cross(delta, spokeB) / determinant;
            float stripeT = Cross(spokeA, delta) / determinant;

            // The corner adjacent to both spokes, in cell units.
            Float2 corner = (spokeA + spokeB) * (sqrt3 / 6.0f);
            // The offset is half of invSqrt3*(spokeA + spokeB), which is the rhombus midpoint,
            // sqrt3/6 ≈ 0.289 cells from the hexagon center; it is converted back to pixels here.
            Float2 cornerCenter = (packedCell.ZW + corner) * constants.tileSize + constants.center;
            // Key X is the hex key times three plus the orientation, so the three rhombi of one
            // hexagon get distinct keys and SampleOrientedInput can recover the orientation.
            Float4 cell = new Float4(packedCell.X * 3.0f + orientation, packedCell.Y, cornerCenter.X, cornerCenter.Y);

            uint seed = HlslRandom.PcgInitializedSeed(constants.seed, cell.XY);

            // Three draws from one PCG sequence seeded by the key, each mapped from [0,1) to
            // [-1,1). GetTileFlatColor repeats them in the same order, so a tile gets the same
            // jitter and lightness when it is shaded as a neighbour.
            float jitterX = (HlslRandom.PcgNextFloat(ref seed) * 2.0f) - 1.0f;
            float jitterY = (HlslRandom.PcgNextFloat(ref seed) * 2.0f) - 1.0f;
            float lightnessNoise = (HlslRandom.PcgNextFloat(ref seed) * 2.0f) - 1.0f;

            // Flooring and adding 0.5 puts the sample on a pixel center; SampleInputAtOffset needs
            // it relative to the current scene position.
            Float2 samplePosition = Hlsl.Floor(cell.ZW + (new Float2(jitterX, jitterY) * constants.jitterAmount)) + 0.5f;

            Float4 tileColor = SampleOrientedInput(cell.X, samplePosition - scenePosition);

            // The perpendicular distance to a wall is S * invSqrt3 * sin(60°) * tileSize = 0.5 * S
            // * tileSize pixels. For example, S = 0.1 with tileSize 20 is 1 pixel.
            float tileSize = 0.5f * constants.tileSize;

            // Normals of the two walls, perpendicular to each spoke, and the distances to them.
            Float2 normalA = new Float2(spokeB.Y, -spokeB.X);
            // normalA points toward increasing S and normalB toward increasing T. Negating one
            // points out across the 0 wall, and keeping it points out across the 1 wall.
            Float2 normalB = new Float2(-spokeA.Y, spokeA.X);

            float distanceA;
            Float2 wallA;

            // Keep the nearer wall of the S pair; S of 0.5 or less is closer to the S = 0 wall,
            // and ties pick it.
            if (stripeS <= 1.0f - stripeS)
            {
                distanceA = stripeS * tileSize;
                wallA = -normalA;
            }
            else
            {
                distanceA = (1.0f - stripeS) * tileSize;
                wallA = normalA;
            }

            float distanceB;
            Float2 wallB;

            // Same choice for the T pair.
            if (stripeT <= 1.0f - stripeT)
            {
                distanceB = stripeT * tileSize;
                wallB = -normalB;
            }
            else
            {
                distanceB = (1.0f - stripeT) * tileSize;
                wallB = normalB;
            }

            // Order so wallA is the nearest inner wall; the normals swap with their distances.
            if (distanceB < distanceA)
            {
                float swap = distanceA;
                distanceA = distanceB;
                distanceB = swap;

                Float2 swap2 = wallA;
                wallA = wallB;
                wallB = swap2;
            }

            float edgeDistance = distanceA;
            float groutMask = 0.0f;

            // groutMask stays 0 unless groutHalfWidth is positive. Otherwise it is 1 at the wall
            // and falls smoothly to 0 between groutInner and groutOuter pixels.
            if (constants.groutHalfWidth > 0.0f)
            {
                groutMask = 1.0f - Hlsl.SmoothStep(constants.groutInner, constants.groutOuter, edgeDistance);
            }

            // For example, noise -0.5 with lightnessJitter 0.2 scales the color by 0.9.
            float lightness = 1.0f + (lightnessNoise * constants.lightnessJitter);
            Float3 flatRgb = tileColor.RGB * lightness;
            float flatAlpha = tileColor.A;

            // Near the nearest wall, blend the flat color with the tile across that wall.
            if (edgeDistance < 0.5f)
            {
                // Stepping 2*edgeDistance + 1 pixels outward from a point edgeDistance inside
                // lands one pixel past the wall. For example, 0.2 inside moves 1.4 and ends 1.2
                // into the neighbouring tile.
                Float2 adjacent = pixel + wallA * ((2.0f * edgeDistance) + 1.0f);
                Float4 otherTile = GetTile(adjacent);
                Float4 otherFlat = GetTileFlatColor(otherTile, scenePosition);
                // edgeDistance is never negative here, so blend runs from 0.5 at the wall (an
                // equal mix) to 1 at half a pixel. For example, 0.25 keeps 0.84375 of this tile.
                float blend = Hlsl.SmoothStep(-0.5f, 0.5f, edgeDistance);
                flatRgb = Hlsl.Lerp(otherFlat.RGB, flatRgb, blend);
                flatAlpha = Hlsl.Lerp(otherFlat.A, flatAlpha, blend);
            }

            // Gets both wall distances and their outward directions, nearest first, and returns a
            // multiplier for the color.
            float bevel = MosaicEdgeShading.GetBevelModulation(distanceA, wallA, distanceB, wallB, constants);

            Float3 litTile = flatRgb * bevel;
            // The lit color is capped at 1 per channel, or at the flat value where that already
            // exceeds 1.
            Float3 litCeiling = Hlsl.Max(flatRgb, new Float3(1.0f, 1.0f, 1.0f));

            // Grout replaces the color by groutMask; alpha keeps the flat alpha and is touched by
            // neither bevel nor grout.
            Float3 grouted = Hlsl.Lerp(Hlsl.Min(litTile, litCeiling), constants.groutColor, groutMask);

            return new Float4(grouted, flatAlpha);
        }

        private static Float2 GetSpoke(float k)
        {
            // Comparing with 0.5 and 1.5 makes float keys 0, 1 and 2 select reliably; anything
            // from 1.5 up gives spoke 2.
            if (k < 0.5f)
            {
                return new Float2(0.0f, 1.0f);
            }

            if (k < 1.5f)
            {
                return new Float2(-halfSqrt3, -0.5f);
            }

            return new Float2(halfSqrt3, -0.5f);
        }

        private static float Cross(Float2 a, Float2 b)
        {
            // Positive when b lies counterclockwise of a with Y pointing up.
            return (a.X * b.Y) - (a.Y * b.X);
        }

        /// <summary>
        /// Returns the nearest hexagon center for a lattice point, packed as a doubled integer
        /// cell key in the XY components and the center in the ZW components.
        /// </summary>
        private Float4 GetHexCell(Float2 lattice)
        {
            // Hexagon centers form two grids of spacing 1 by sqrt3, the second offset by (0.5,
            // sqrt3/2). Dividing Y by sqrt3 makes both square, so rounding finds the nearest
            // center of the first grid and flooring finds the cell of the second.
            Float2 transformed = new Float2(lattice.X, lattice.Y * invSqrt3);

            Float2 rounded = Hlsl.Floor(transformed + 0.5f);
            Float2 centerA = new Float2(rounded.X, rounded.Y * sqrt3);

            Float2 floored = Hlsl.Floor(transformed);
            Float2 centerB = new Float2(floored.X + 0.5f, (floored.Y + 0.5f) * sqrt3);

            Float2 deltaA = lattice - centerA;
            Float2 deltaB = lattice - centerB;

            // For example, lattice (0.4, 0.8) gives squared distances 0.8 and 0.0144, so the
            // result is key (1, 1) with center (0.5, 0.866). Ties go to the first grid, and even
            // keys versus odd keys keep the two grids apart.
            if (Hlsl.Dot(deltaA, deltaA) <= Hlsl.Dot(deltaB, deltaB))
            {
                return new Float4(rounded.X * 2.0f, rounded.Y * 2.0f, centerA.X, centerA.Y);
            }

            return new Float4((floored.X * 2.0f) + 1.0f, (floored.Y * 2.0f) + 1.0f, centerB.X, centerB.Y);
        }

        /// <summary>
        /// The orientation k of the rhombus containing the point: the sector of the hexagon
        /// between two adjacent spokes.
        /// </summary>
        private static float GetOrientation(Float2 delta)
        {
            // Signs of the cross products give the side of each spoke. For example, delta (-1, 0)
            // gives a = 1 and b = -0.5, so orientation 0; delta zero falls to 2.
            float a = Cross(GetSpoke(0.0f), delta);
            float b = Cross(GetSpoke(1.0f), delta);
            float c = Cross(GetSpoke(2.0f), delta);

            if (a >= 0.0f && b < 0.0f)
            {
                return 0.0f;
            }

            return b >= 0.0f && c < 0.0f ? 1.0f : 2.0f;
        }

        /// <summary>
        /// Returns the stripe containing a point, as its (3*hexCell.x + orientation, hexCell.y)
        /// key in X,Y and its center in Z,W.
        /// </summary>
        private Float4 GetTile(Float2 point)
        {
            // Repeats Execute's cell steps for any point, so a neighbour's key and center match
            // what its own pixels compute.
            Float2 lattice = (point - constants.center) * constants.invTileSize;

            Float4 hexCell = GetHexCell(lattice);

            Float2 delta = lattice - hexCell.ZW;
            float orientation = GetOrientation(delta);
            Float2 spokeA = GetSpoke(orientation);
            Float2 spokeB = GetSpoke(orientation < 1.5f ? orientation + 1.0f : 0.0f);

            // The corner adjacent to both spokes, in cell units.
            Float2 corner = (spokeA + spokeB) * (sqrt3 / 6.0f);

            Float2 cornerCenter = (hexCell.ZW + corner) * constants.tileSize + constants.center;
            return new Float4((hexCell.X * 3.0f) + orientation, hexCell.Y, cornerCenter.X, cornerCenter.Y);
        }

        /// <summary>
        /// The tile's lightness-modulated original color at its jittered representative
        /// sample (the same math as its fragment).
        /// </summary>
        private Float4 GetTileFlatColor(Float4 tile, Float2 scenePosition)
        {
            uint seed = HlslRandom.PcgInitializedSeed(constants.seed, tile.XY);
            float jitterX = (HlslRandom.PcgNextFloat(ref seed) * 2.0f) - 1.0f;
            float jitterY = (HlslRandom.PcgNextFloat(ref seed) * 2.0f) - 1.0f;
            float lightnessNoise = (HlslRandom.PcgNextFloat(ref seed) * 2.0f) - 1.0f;

            Float2 samplePosition = Hlsl.Floor(tile.ZW + (new Float2(jitterX, jitterY) * constants.jitterAmount)) + 0.5f;

            // The offset is still taken from the current pixel, so the neighbour's color comes
            // from the neighbour's own sample point.
            Float4 tileColor = SampleOrientedInput(tile.X, samplePosition - scenePosition);

            float lightness = 1.0f + (lightnessNoise * constants.lightnessJitter);
            return new Float4(tileColor.RGB * lightness, tileColor.A);
        }

        private Float4 SampleOrientedInput(float keyX, Float2 sampleOffset)
        {
            // Floored modulo keeps negative keys in range. For example, key -4 gives -4 - 3 * (-2)
            // = 2. Since the hex part is a multiple of 3, the remainder is the orientation.
            float orientation = keyX - (3.0f * Hlsl.Floor(keyX / 3.0f));

            if (orientation < 0.5f)
            {
                // Each orientation reads its own input, 0 to 2.
                return D2D.SampleInputAtOffset(0, sampleOffset);
            }

            if (orientation < 1.5f)
            {
                return D2D.SampleInputAtOffset(1, sampleOffset);
            }

            return D2D.SampleInputAtOffset(2, sampleOffset);
        }
    }
}
