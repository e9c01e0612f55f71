/*
 * Renders a snub-square mosaic as a Direct2D pixel shader: each output pixel is mapped into a
 * scaled lattice and classified as lying in a square tile or in one of the two triangles of a
 * diamond between squares. The classification produces an integer tile key and a centroid in scene
 * pixels. The key seeds a PCG random stream whose first three draws jitter the sample point and
 * the lightness, so every pixel of one tile shows the same colour, taken from one of three inputs
 * chosen by the key's parity. Edge distances to the two nearest tile edges then drive grout, a
 * half-pixel blend with the neighbouring tile, and a bevel factor. The rectangle-mapping transform
 * at the end inflates every rectangle by the furthest distance a sample can travel.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Effects.Gpu
{
    public sealed partial class PdnMosaicEffect
        : CustomEffect<PdnMosaicEffect.Props>
    {
        [AutoConstructor]
        internal readonly partial struct ShaderConstants
        {
            /// <summary>
            /// Colour blended over the tile by groutMask at the end of Execute.
            /// </summary>
            public readonly Float3 groutColor;

            /// <summary>
            /// Like bevelRamp, reliefGain and bevelDepth, this is not read in Execute itself; the
            /// whole struct is handed to MosaicEdgeShading.GetBevelModulation.
            /// </summary>
            public readonly Float3 lightDirection;

            /// <summary>
            /// Tile scale in device pixels; GetLatticePitch divides it by edge to get the pixel
            /// length of one lattice unit.
            /// </summary>
            public readonly float tileSize;
            /// <summary>
            /// Used by GetLattice in place of dividing by tileSize, so it must stay the reciprocal
            /// of tileSize or lattice positions and the centroids rebuilt from GetLatticePitch
            /// would disagree.
            /// </summary>
            public readonly float invTileSize;

            /// <summary>
            /// Scene-space origin of the lattice; subtracted before scaling into lattice units and
            /// added back to every computed centroid.
            /// </summary>
            public readonly Float2 center;

            // Half the device pixel width of the grout band; 0 disables it.
            public readonly float groutHalfWidth;
            /// <summary>
            /// SmoothStep bounds on the edge distance r in pixels: the grout mask is 1 up to
            /// groutInner and 0 from groutOuter on.
            /// </summary>
            public readonly float groutInner;
            public readonly float groutOuter;

            public readonly float bevelRamp;

            public readonly float reliefGain;
            public readonly float bevelDepth;

            // Maximum center displacement in device pixels; 0 keeps the lattice.
            public readonly float jitterAmount;

            // Per-tile ±fraction brightness variation uniform on [-lightnessJitter, lightnessJitter].
            public readonly float lightnessJitter;

            // Seed for the per-tile random values.
            public readonly uint seed;
        }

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
        // Snub square.
        internal readonly partial struct MosaicSnubSquareShader
            : IPixelShader<MosaicSnubSquareShader>
        {
            /// <summary>
            /// The cosine and sine pair (0.5, halfSqrt3) used for the square rotations and for the
            /// normals of the slanted triangle edges.
            /// </summary>
            private const float halfSqrt3 = 0.8660254037844386f;
            /// <summary>
            /// Scale between scene pixels and lattice units: GetLattice multiplies by it and
            /// GetLatticePitch divides by it, so the two conversions stay inverse.
            /// </summary>
            private const float edge = 0.73205084f;
            /// <summary>
            /// longHalf and shortHalf are the diamond half-diagonals in lattice units; shortHalf is
            /// also the half-extent of a square in its rotated frame.
            /// </summary>
            private const float longHalf = 0.6339746f;
            private const float shortHalf = 0.36602542f;
            /// <summary>
            /// Distance, in lattice units, from a diamond's centre along its long axis to the
            /// centroid of either triangle.
            /// </summary>
            private const float centroidOffset = 0.21132487f;

            public readonly ShaderConstants constants;

            /// <summary>
            /// Gives Direct2D the object that maps rectangles between this shader's inputs and
            /// output.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<MosaicSnubSquareShader>.CreateTransform(in MosaicSnubSquareShader shader) =>
                new MosaicSnubSquareShaderTransform(in shader);

            /// <summary>
            /// Finds the tile and its two nearest edges, samples the tile colour once per tile,
            /// then applies lightness, edge blending, bevel and grout in that order.
            /// </summary>
            public Float4 Execute()
            {
                Float2 scenePosition = D2D.GetScenePosition().XY;

                // The floored pixel corner is the base from which the step into the neighbouring
                // tile is taken further down.
                Float2 p = Hlsl.Floor(scenePosition);
                Float2 lattice = this.GetLattice(p);
                float pitch = this.GetLatticePitch();

                Float4 tile; // <key.x, key.y, centroid.x, centroid.y>

                float r; // Distance of point scenePosition to the nearest edge, in device pixels.

                Float2 v1; // <Cos, Sin>; the approximate unit vector to the nearest edge.
                float ec; // The distance to that edge.

                Float2 v2; // <Cos, Sin>; the approximate unit vector to the second-nearest edge.
                float ec2; // The distance to that edge.

                // Squares are tested first; a miss comes back with Z = 2, which fails the Z < 1
                // test and sends the pixel to the diamond search.
                Float4 squareCoords = this.FindSquareCell(lattice);
                if (squareCoords.Z < 1f) // We're within a square
                {
                    // Square centre in lattice units is cell + 0.5; scaling by pitch and adding
                    // center gives it in scene pixels.
                    Float2 centroid = (squareCoords.XY + 0.5f) * pitch + this.constants.center;

                    // Normalize the tile coords to 2x (make it an integer).
                    tile = new Float4(squareCoords.X * 2f, squareCoords.Y * 2f, centroid.X, centroid.Y);

                    // v1 points along the square's rotated first axis toward the side the pixel
                    // lies on; v2 is that axis turned by a quarter turn, signed by the second
                    // coordinate.
                    Float2 v1c = GetSquareCosSin(squareCoords.XY);
                    float v1dC = squareCoords.Z >= 0 ? 1 : -1;
                    float v1dS = squareCoords.W >= 0 ? 1 : -1;

                    // Distance from the pixel to a square's side is the half-extent minus its
                    // offset on that axis; for Z = 0.3, ec = (0.36602542 - 0.3) * pitch.
                    ec = (shortHalf - Hlsl.Abs(squareCoords.Z)) * pitch;
                    v1 = new Float2(v1c.X * v1dC, v1c.Y * v1dC);

                    ec2 = (shortHalf - Hlsl.Abs(squareCoords.W)) * pitch;
                    v2 = new Float2(-v1c.Y * v1dS, v1c.X * v1dS);
                }
                else
                {
                    // Outside every square, so the pixel falls in a diamond made of two triangles
                    // split where the long-axis coordinate crosses 0.
                    Float4 triCoords = this.FindHolePlaquette(lattice);

                    // triSign tells the two triangles of a diamond apart; it becomes the low bit
                    // of the key's Y and picks the side for the centroid offset.
                    float triSign = triCoords.Z >= 0 ? 1 : 0;
                    float sign = triSign * 2 + -1; // Remaps 0.0 --> -1.0, 1.0 --> 1.0
                    float triRot = triCoords.X + triCoords.Y;
                    float triParity = triRot - 2f * Hlsl.Floor(triRot * 0.5f);
                    Float2 center = triParity < 0.5f // Is (x + y) even?
                        ? (triCoords.XY + new Float2(sign * centroidOffset, 0))
                        : (triCoords.XY + new Float2(0, sign * centroidOffset));

                    // Triangle keys have odd X (2x + 1) while square keys have even X, so the two
                    // kinds never share a random stream or an input.
                    Float2 uScale = center * pitch + this.constants.center;
                    // Normalize the diamond coords to 2x (integer coordinates scaled up by 2).
                    tile = new Float4((triCoords.X * 2 + 1), (triCoords.Y * 2) + triSign, uScale.X, uScale.Y);

                    float triDSign = triCoords.Z >= 0 ? 1 : -1;
                    float triGSign = triCoords.W >= 0 ? 1 : -1;

                    // Half the remaining long-axis distance to the tip; combined with halfSqrt3
                    // times the short coordinate it gives the distance to each slanted edge
                    // through its 60-degree normal.
                    float v3Area = 0.5f * (longHalf - Hlsl.Abs(triCoords.Z));

                    // The split line between the two triangles lies at long-axis coordinate 0, so
                    // |Z| scaled by pitch is the distance to it, and v1 points back toward it.
                    ec = Hlsl.Abs(triCoords.Z) * pitch;
                    v1 = new Float2(-triDSign, 0);

                    ec2 = (v3Area - halfSqrt3 * Hlsl.Abs(triCoords.W)) * pitch;
                    v2 = new Float2(triDSign * 0.5f, halfSqrt3 * triGSign);

                    // Sort order
                    if (ec2 < ec)
                    {
                        float ecTmp = ec;
                        Float2 v1Tmp = v1;
                        (ec, v1, ec2, v2) = (ec2, v2, ecTmp, v1Tmp);
                    }

                    // Distance to the third edge, the other slanted one; it replaces the
                    // second-nearest only when closer, so ec and ec2 end as the two smallest of
                    // three.
                    float ec3 = (v3Area + halfSqrt3 * Hlsl.Abs(triCoords.W)) * pitch;
                    if (ec3 < ec2)
                    {
                        ec2 = ec3;
                        v2 = new Float2(triDSign * 0.5f, -halfSqrt3 * triGSign);
                    }

                    // Directions were built with the long axis along X; for odd-parity diamonds
                    // the long axis is Y, so both vectors have their components swapped.
                    if (triParity >= 0.5f) // If (x + y) is odd then we need to swap each axis
                    {
                        v1 = v1.YX;
                        v2 = v2.YX;
                    }
                }

                // Sort order
                if (ec2 < ec)
                {
                    float ecTmp = ec;
                    Float2 v1Tmp = v1;
                    (r, v1, ec2, v2) = (ec2, v2, ecTmp, v1Tmp);
                }
                else
                {
                    r = ec;
                }

                // Seeding by the tile key alone gives every pixel of a tile the same sequence;
                // GetTileFlatColor draws in the same order to reproduce a neighbour's values.
                uint rng = HlslRandom.PcgInitializedSeed(this.constants.seed, tile.XY);

                // Each draw is remapped from [0, 1) to [-1, 1).
                float xOffsetFactor = (HlslRandom.PcgNextFloat(ref rng) * 2 - 1);
                float yOffsetFactor = (HlslRandom.PcgNextFloat(ref rng) * 2 - 1);

                float lightnessFactor = (HlslRandom.PcgNextFloat(ref rng) * 2 - 1);

                // The jittered centroid is snapped to a pixel centre and made relative to this
                // pixel; e.g. centroid (10.2, 5.7), factors (0.5, -1), jitter 2 gives (11.2, 3.7),
                // floored to (11, 3), plus 0.5 is (11.5, 3.5).
                Float2 centerOffset = Hlsl.Floor(tile.ZW + new Float2(xOffsetFactor, yOffsetFactor) * this.constants.jitterAmount) + 0.5f - scenePosition;

                Float4 cellColor = this.SampleShapedInput(tile.XY, centerOffset);

                // With groutHalfWidth at 0 the mask stays 0 and the tile colour passes through
                // untouched.
                float groutMask = 0.0f;
                if (this.constants.groutHalfWidth > 0.0f)
                {
                    groutMask = 1.0f - Hlsl.SmoothStep(
                        this.constants.groutInner,
                        this.constants.groutOuter,
                        r);
                }

                // Lightness variation then bevel modulation, both on the RGB only.
                float lightness = 1.0f + lightnessFactor * this.constants.lightnessJitter;
                Float3 liftedColor = cellColor.RGB * lightness;
                float opacity = cellColor.A;

                // Within half a pixel of the nearest edge, the colour is blended with the flat
                // colour of the tile across that edge to soften the boundary.
                if (r < 0.5f)
                {
                    // Steps from the pixel corner along the nearest edge's direction by 2r + 1
                    // pixels, so the point lands past the edge inside the neighbour.
                    Float2 nextCenter = p + v1 * (r * 2f + 1f);
                    Float4 nextTile = this.GetTile(nextCenter);

                    Float4 nextFlatColor = this.GetTileFlatColor(nextTile, scenePosition);

                    // At r = 0 the blend is 0.5, half each tile; at r = 0.5 it reaches 1, matching
                    // the unblended colour used beyond that distance.
                    float openingBlend = Hlsl.SmoothStep(-0.5f, 0.5f, r);

                    liftedColor = Hlsl.Lerp(nextFlatColor.RGB, liftedColor, openingBlend);
                    opacity = Hlsl.Lerp(nextFlatColor.A, opacity, openingBlend);
                }

                // The directional bevel relief.
                float edgeShading = MosaicEdgeShading.GetBevelModulation(r, v1, ec2, v2, this.constants);

                Float3 contour = liftedColor * edgeShading;

                // The bevel may brighten a channel only up to 1, or up to its lifted value when
                // that already exceeds 1; e.g. lifted 0.9 with shading 1.3 gives 1.17, capped to
                // 1.0.
                Float3 maxContour = Hlsl.Max(liftedColor, new Float3(1.0f, 1.0f, 1.0f));
                Float3 groutContour = Hlsl.Min(contour, maxContour);
                return new Float4(
                    Hlsl.Lerp(groutContour, this.constants.groutColor, groutMask),
                    opacity);
            }

            /// <summary>
            /// Translates by center, then scales pixels into lattice units by invTileSize * edge.
            /// </summary>
            private Float2 GetLattice(Float2 point)
            {
                return (point - this.constants.center) * (this.constants.invTileSize * edge);
            }

            /// <summary>
            /// Pixel length of one lattice unit, the inverse of the scale in GetLattice.
            /// </summary>
            private float GetLatticePitch()
            {
                return this.constants.tileSize / edge;
            }

            /// <summary>
            /// Square orientation alternates in a checkerboard on cell parity; x - 2 * floor(x / 2)
            /// keeps parity right for negatives, e.g. -3 gives 1.
            /// </summary>
            private static Float2 GetSquareCosSin(Float2 cell)
            {
                if (cell.X + cell.Y - 2 * Hlsl.Floor((cell.X + cell.Y) * 0.5f) < 0.5f) // Is (cell.X + cell.Y) even?
                {
                    return new Float2(0.5f, halfSqrt3);
                }

                return new Float2(halfSqrt3, 0.5f);
            }

            /// <summary>
            /// Searches the 3x3 block of cells around the lattice point, since a rotated square can
            /// reach into neighbouring cells, and returns the first square that contains it.
            /// </summary>
            private Float4 FindSquareCell(Float2 lattice)
            {
                Float2 latticeF = Hlsl.Floor(lattice);

                for (float i = -1; i <= 1; ++i)
                {
                    for (float j = -1; j <= 1; ++j)
                    {
                        Float2 cell = latticeF + new Float2(j, i);

                        Float2 cs = GetSquareCosSin(cell);

                        // Offset from the cell centre, rotated into the square's frame: ec along
                        // the cosine axis and el along the perpendicular.
                        Float2 normLattice = lattice - (cell + 0.5f);
                        float ec = cs.X * normLattice.X + cs.Y * normLattice.Y;
                        float el = cs.X * normLattice.Y - cs.Y * normLattice.X;

                        if (Hlsl.Abs(ec) <= shortHalf && Hlsl.Abs(el) <= shortHalf)
                        {
                            return new Float4(cell.X, cell.Y, ec, el);
                        }
                    }
                }

                // Sentinel: Z = 2 exceeds any in-square coordinate, which is at most shortHalf.
                return new Float4(0, 0, 2, 0);
            }

            /// <summary>
            /// Diamonds sit on integer lattice points, so only the four corners of the enclosing
            /// cell are tested; the long axis is X at even parity and Y at odd.
            /// </summary>
            private Float4 FindHolePlaquette(Float2 lattice)
            {
                Float2 latticeF = Hlsl.Floor(lattice);

                for (float i = 0; i <= 1; ++i)
                {
                    for (float j = 0; j <= 1; ++j)
                    {
                        Float2 cell = latticeF + new Float2(j, i);

                        float cellParity = cell.X + cell.Y;
                        float parity = cellParity - 2 * Hlsl.Floor(cellParity * 0.5f);

                        Float2 normLattice = lattice - cell;
                        float aLong = parity < 0.5f ? normLattice.X : normLattice.Y;
                        float aShort = parity < 0.5f ? normLattice.Y : normLattice.X;

                        // Inside the diamond with half-diagonals longHalf and shortHalf.
                        if (Hlsl.Abs(aLong) / longHalf + Hlsl.Abs(aShort) / shortHalf <= 1.0f)
                        {
                            return new Float4(cell.X, cell.Y, aLong, aShort);
                        }
                    }
                }

                // Falls back to the nearest lattice point with zero coordinates when no diamond
                // contains the point.
                return new Float4(Hlsl.Floor(lattice + 0.5f), 0, 0);
            }

            /// <summary>
            /// Repeats Execute's classification without edge distances; its keys and centroids must
            /// match Execute's, or neighbour blending would sample a different tile.
            /// </summary>
            private Float4 GetTile(Float2 point)
            {
                Float2 lattice = this.GetLattice(point);

                Float4 cell = this.FindSquareCell(lattice);

                Float2 center;

                if (cell.Z < 1f)
                {
                    center = (cell.XY + 0.5f) * this.GetLatticePitch() + this.constants.center;

                    // Tile key in XY, centroid of the tile in ZW.
                    return new Float4(cell.X * 2f, cell.Y * 2f, center.X, center.Y);
                }

                // Same diamond handling as Execute: key (2x + 1, 2y + signS), with the centroid
                // pushed centroidOffset along the long axis toward the point's side.
                Float4 triangleCell = this.FindHolePlaquette(lattice);

                float signS = triangleCell.Z >= 0.0f ? 1.0f : 0.0f;
                float sign = signS * 2.0f - 1.0f;

                float cellParity = triangleCell.X + triangleCell.Y;
                float parity = cellParity - 2 * Hlsl.Floor(cellParity * 0.5f);
                Float2 offset;
                if (parity < 0.5f)
                {
                    offset = triangleCell.XY + new Float2(sign * centroidOffset, 0.0f);
                }
                else
                {
                    offset = triangleCell.XY + new Float2(0.0f, sign * centroidOffset);
                }

                center = offset * this.GetLatticePitch() + this.constants.center;

                // Tile key in XY, centroid of the tile in ZW.
                return new Float4(triangleCell.X * 2f + 1f, triangleCell.Y * 2f + signS, center.X, center.Y);
            }

            /// <summary>
            /// Reproduces another tile's jittered sample and lightness, but without bevel or grout,
            /// by drawing the three random values in the same order as Execute.
            /// </summary>
            private Float4 GetTileFlatColor(Float4 tile, Float2 scenePosition)
            {
                uint rng = HlslRandom.PcgInitializedSeed(this.constants.seed, tile.XY);

                float xOffsetFactor = HlslRandom.PcgNextFloat(ref rng) * 2 - 1;
                float yOffsetFactor = HlslRandom.PcgNextFloat(ref rng) * 2 - 1;

                float lightnessFactor = HlslRandom.PcgNextFloat(ref rng) * 2 - 1;

                // Offset is relative to the current pixel, since SampleInputAtOffset samples
                // around the pixel being shaded.
                Float2 sampleOffset = Hlsl.Floor(tile.ZW + new Float2(xOffsetFactor, yOffsetFactor) * this.constants.jitterAmount) + 0.5f - scenePosition;

                Float4 tileColor = this.SampleShapedInput(tile.XY, sampleOffset);

                float tileLift = 1.0f + lightnessFactor * this.constants.lightnessJitter;

                return new Float4(tileColor.RGB * tileLift, tileColor.A);
            }

            /// <summary>
            /// Chooses the input by tile kind: even key.X means a square, and for squares (key.X +
            /// key.Y) / 2 equals the cell's x + y, so the two square orientations map to inputs 0
            /// and 1.
            /// </summary>
            private Float4 SampleShapedInput(Float2 key, Float2 sampleOffset)
            {
                if (key.X - 2 * Hlsl.Floor(key.X * 0.5f) < 0.5f)  // Is key.X even?
                {
                    // E.g. square cell (1, 2) has key (2, 4); (2 + 4) * 0.5 = 3 and 3 - 2 *
                    // floor(1.5) = 1, so it reads input 1, the same odd parity GetSquareCosSin
                    // uses.
                    if ((key.X + key.Y) * 0.5f - 2 * Hlsl.Floor((key.X + key.Y) / 4) < 0.5f) // Is (key.X + key.Y) / 2 even?
                    {
                        return D2D.SampleInputAtOffset(0, sampleOffset);
                    }
                    else
                    {
                        return D2D.SampleInputAtOffset(1, sampleOffset);
                    }
                }
                else
                {
                    // All triangle keys have odd X and read input 2.
                    return D2D.SampleInputAtOffset(2, sampleOffset);
                }
            }
        }

        private sealed partial class MosaicRhombusShaderTransform
            : RefTrackedObject,
              IPixelShaderTransformImpl
        {
            /// <summary>
            /// Sampling can reach the tile half-diagonal plus the jitter away; e.g. tileSize 20
            /// gives 14.14, with jitter 3 that is 17.14, rounded up to 18, plus 1 makes 19 pixels.
            /// </summary>
            public MosaicRhombusShaderTransform(in MosaicRhombusShader shader)
            {
                double diagonalMax = shader.constants.tileSize * 0.7071067811865476; // (sqrt(2)/2)*tileSize
                this.maxSampleOffset = (int)Math.Ceiling(diagonalMax + shader.constants.jitterAmount) + 1;
            }

            public void MapInputRectsToOutputRect(
                ReadOnlySpan<RectInt32> inputRects,
                ReadOnlySpan<RectInt32> inputOpaqueSubRects,
                out RectInt32 outputRect,
                out RectInt32 outputOpaqueSubRect)
            {
                // Exactly one input rectangle is accepted; any other count throws.
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1, "inputRects.Length");
                this.MapInvalidRect(0, inputRects[0], out outputRect);
                // A zero opaque subrectangle declares no part of the output as known to be opaque.
                outputOpaqueSubRect = RectInt32.Zero;
            }

            /// <summary>
            /// Samples reach equally far in every direction, so the needed input area is the output
            /// rectangle inflated by the same margin.
            /// </summary>
            public void MapOutputRectToInputRects(RectInt32 outputRect, Span<RectInt32> inputRects)
            {
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1, "inputRects.Length");
                this.MapInvalidRect(0, outputRect, out inputRects[0]);
            }

            public void MapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
            {
                // Inflating in 64-bit keeps edges near the int range from overflowing;
                // intersecting with the logically infinite rectangle brings the result back into
                // 32-bit range.
                RectInt64 r = RectInt64.Inflate((RectInt64)invalidInputRect, this.maxSampleOffset, this.maxSampleOffset);
                invalidOutputRect = (RectInt32)RectInt64.Intersect(r, RectInt32.LogicallyInfinite);
            }
        }
    }
}
