/*
 * Defines a Direct2D custom affine-transform effect and the abstract draw transform behind it. The
 * draw transform maps rectangles between input and output space and picks a pixel shader based on
 * the shape of the inverse matrix. Output and invalid rects are mapped forward through the matrix.
 * Required input rects are mapped backward through the inverse and then padded. The shader is
 * rebuilt when the input rect is mapped, when the border mode or filter changes, and when draw
 * info is set; each rebuild asks a subclass for a descriptor and loads its bytecode, constants and
 * filter. Nested constant structs supply the per-pixel pieces these shaders combine:
 * scene-to-sample mapping, soft or hard border sampling, 4x multisample offsets and
 * nearest-neighbor upscale positions.
 */
using ComputeSharp.D2D1;
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class AffineTransform2DEffect2
        : CustomEffect<AffineTransform2DEffect2.Props>
    {
        /// <summary>
        /// Builds the effect through the factory only; the overload below chains here and then
        /// fills in the properties.
        /// </summary>
        public AffineTransform2DEffect2(IDeviceEffectFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// Input and matrix are required; interpolation defaults to linear, border mode to soft and
        /// sharpness to zero.
        /// </summary>
        public AffineTransform2DEffect2(
            IDeviceEffectFactory factory,
            IDeviceImage input,
            in Matrix3x2Double transformMatrix,
            AffineTransform2DInterpolationMode2 interpolationMode = AffineTransform2DInterpolationMode2.Linear,
            BorderMode borderMode = BorderMode.Soft,
            float sharpness = 0.0f)
            : this(factory)
        {
            Properties.Input.Set(input, true);
            Properties.TransformMatrix.SetValue(in transformMatrix);
            Properties.InterpolationMode.SetValue(in interpolationMode);
            Properties.BorderMode.SetValue(in borderMode);
            Properties.Sharpness.SetValue(in sharpness);
        }

        internal abstract partial class BaseDrawTransform
            : DrawTransform
        {
            /// <summary>
            /// Weight of each offset sample when four of them are blended with a half-weighted
            /// linear sample: 0.5 + 4 × 0.125 = 1, so the blend stays normalized.
            /// </summary>
            private const float OneEighth = 0.125f;
            private const float ThreeEighths = 0.375f;

            /// <summary>
            /// Base offset for 4x multisampling, in pixels. Rotating it by 90° steps, as
            /// Multisample4xConstants does, gives (1/8, 3/8), (-3/8, 1/8), (-1/8, -3/8) and (3/8,
            /// -1/8). The four x values are all different, and so are the four y values.
            /// </summary>
            protected static readonly Vector2Float Msaa4xUnitOffset = new(+1.0f / 8.0f, +3.0f / 8.0f);

            /// <summary>
            /// Sixteen sub-pixel offsets in sixteenths of a pixel, all within [-0.5, 0.5). Across
            /// the table, each x numerator from -8 to 7 appears exactly once, and so does each y
            /// numerator, so no two samples share a row or a column.
            /// </summary>
            protected static readonly Vector2Float[] Msaa16xUnitOffsets =
            [
                // 16x MSAA unit offsets
                new Vector2Float(+1.0f / 16.0f, +1.0f / 16.0f),
                new Vector2Float(-1.0f / 16.0f, -3.0f / 16.0f),
                new Vector2Float(-3.0f / 16.0f, +2.0f / 16.0f),
                new Vector2Float(+4.0f / 16.0f, -1.0f / 16.0f),
                new Vector2Float(-5.0f / 16.0f, -2.0f / 16.0f),
                new Vector2Float(+2.0f / 16.0f, +5.0f / 16.0f),
                new Vector2Float(+5.0f / 16.0f, +3.0f / 16.0f),
                new Vector2Float(+3.0f / 16.0f, -5.0f / 16.0f),
                new Vector2Float(-2.0f / 16.0f, +6.0f / 16.0f),
                new Vector2Float(+0.0f / 16.0f, -7.0f / 16.0f),
                new Vector2Float(-4.0f / 16.0f, -6.0f / 16.0f),
                new Vector2Float(-6.0f / 16.0f, +4.0f / 16.0f),
                new Vector2Float(-8.0f / 16.0f, +0.0f / 16.0f),
                new Vector2Float(+7.0f / 16.0f, -4.0f / 16.0f),
                new Vector2Float(+6.0f / 16.0f, +7.0f / 16.0f),
                new Vector2Float(-7.0f / 16.0f, -8.0f / 16.0f),
            ];

            /// <summary>
            /// Bundles what SetPixelShader needs: the shader's ID, its compiled bytecode, the bytes
            /// of its constant buffer and the texture filter for input 0.
            /// </summary>
            internal readonly struct ShaderDescriptor
            {
                public readonly ShaderID ID;
                public readonly ReadOnlyMemory<byte> Bytecode;
                public readonly ReadOnlyMemory<byte> ConstantBuffer;
                public readonly TextureFilter Filter;

                public ShaderDescriptor(ShaderID id, ReadOnlyMemory<byte> bytecode, ReadOnlyMemory<byte> constantBuffer, TextureFilter filter)
                {
                    ID = id;
                    Bytecode = bytecode;
                    ConstantBuffer = constantBuffer;
                    Filter = filter;
                }
            }

            /// <summary>
            /// Maps a scene position to a sample position by adding a fixed offset, matching the
            /// translation-only case chosen in GetPixelShader.
            /// </summary>
            internal readonly struct TranslationOnlyConstants : ITransformConstants
            {
                private readonly ComputeSharp.Float2 offset;

                public TranslationOnlyConstants(Vector2Double offset)
                {
                    // The double offset is narrowed to float, and its bits are then reinterpreted
                    // as a shader Float2. Both types hold two floats, so the layout carries over,
                    // but precision beyond float is lost here.
                    this.offset = Unsafe.BitCast<Vector2Float, ComputeSharp.Float2>((Vector2Float)offset);
                }

                public ComputeSharp.Float2 TransformSceneToSamplePosition(ComputeSharp.Float2 scenePos) => scenePos + offset;
            }

            /// <summary>
            /// Component-wise scale with no offset: scene (4, 6) with scale (0.5, 2) samples at (2,
            /// 12).
            /// </summary>
            internal readonly struct ScaleOnlyConstants : ITransformConstants
            {
                private readonly ComputeSharp.Float2 scale;

                public ScaleOnlyConstants(Vector2Double scale)
                {
                    this.scale = Unsafe.BitCast<Vector2Float, ComputeSharp.Float2>((Vector2Float)scale);
                }

                public ComputeSharp.Float2 TransformSceneToSamplePosition(ComputeSharp.Float2 scenePos) => scenePos * scale;
            }

            /// <summary>
            /// Scale and then offset in one multiply-add: scene (4, 6) with scale (0.5, 2) and
            /// offset (1, -1) samples at (3, 11).
            /// </summary>
            internal readonly struct ScaleTranslationOnlyConstants : ITransformConstants
            {
                private readonly ComputeSharp.Float2 scale;
                private readonly ComputeSharp.Float2 offset;

                public ScaleTranslationOnlyConstants(Vector2Double scale, Vector2Double offset)
                {
                    this.scale = Unsafe.BitCast<Vector2Float, ComputeSharp.Float2>((Vector2Float)scale);
                    this.offset = Unsafe.BitCast<Vector2Float, ComputeSharp.Float2>((Vector2Float)offset);
                }

                public ComputeSharp.Float2 TransformSceneToSamplePosition(ComputeSharp.Float2 scenePos)
                {
                    return TransformPoint(scenePos, this.scale, this.offset);
                }
            }

            /// <summary>
            /// Holds the full 3x2 matrix as three float rows for the general case, including
            /// rotation and skew.
            /// </summary>
            internal readonly struct MatrixConstants
            {
                private readonly ComputeSharp.Float2 matrixRow1;
                private readonly ComputeSharp.Float2 matrixRow2;
                private readonly ComputeSharp.Float2 matrixRow3;

                public MatrixConstants(Matrix3x2Double matrix)
                {
                    this.matrixRow1 = new((float)matrix.M11, (float)matrix.M12);
                    this.matrixRow2 = new((float)matrix.M21, (float)matrix.M22);
                    // The third row carries the translation, which TransformPoint adds with weight
                    // one.
                    this.matrixRow3 = new((float)matrix.OffsetX, (float)matrix.OffsetY);
                }

                /// <summary>
                /// Row-vector convention: x' = x·M11 + y·M21 + OffsetX and y' = x·M12 + y·M22 +
                /// OffsetY.
                /// </summary>
                public ComputeSharp.Float2 TransformSceneToSamplePosition(ComputeSharp.Float2 scenePos)
                {
                    return TransformPoint(scenePos, this.matrixRow1, this.matrixRow2, this.matrixRow3);
                }
            }

            /// <summary>
            /// Shared by the border structs: stores the input rect as integer left, top, right and
            /// bottom, and samples input 0 at a given position.
            /// </summary>
            internal readonly struct BaseBorderConstants
            {
                public readonly ComputeSharp.Int4 inputRectLTRB;

                public BaseBorderConstants(RectInt32 inputRect)
                {
                    // Clips the rect to the logically infinite bounds in 64-bit space before
                    // narrowing it. This way an infinite or oversized input still yields finite
                    // 32-bit edges the shader can use.
                    var finiteRect = (RectInt32)RectInt64.Intersect((RectInt64)inputRect, (RectInt64)RectInt32.LogicallyInfinite);
                    this.inputRectLTRB = new(finiteRect.Left, finiteRect.Top, finiteRect.Right, finiteRect.Bottom);
                }

                public ComputeSharp.Float4 SampleInputAtPosition(ComputeSharp.Float2 samplePos)
                {
                    // Input index 0 is the transform's only input, matching InputCount.
                    return D2D.SampleInputAtPosition(0, samplePos);
                }
            }

            /// <summary>
            /// Soft border: the sample position passes through with no clamp and no bounds test, so
            /// the look of the edge comes from sampling alone.
            /// </summary>
            internal readonly struct SoftBorderConstants : IBorderConstants
            {
                private readonly BaseBorderConstants baseConstants;

                public SoftBorderConstants(RectInt32 inputRect)
                {
                    this.baseConstants = new(inputRect);
                }

                public ComputeSharp.Float4 GetSample(ComputeSharp.Float2 samplePos)
                {
                    return this.baseConstants.SampleInputAtPosition(samplePos);
                }
            }

            /// <summary>
            /// The clamp rect is the input rect shrunk by half a pixel on each side, which puts it
            /// on the centers of the outermost pixels. For example, input (0, 0, 10, 10) clamps to
            /// (0.5, 0.5, 9.5, 9.5), so a linear sample at the edge reads only pixels inside the
            /// rect.
            /// </summary>
            internal readonly struct BaseHardBorderConstants
            {
                private readonly BaseBorderConstants baseConstants;
                private readonly ComputeSharp.Float4 inputRectHardClampLTRB;

                public BaseHardBorderConstants(RectInt32 inputRect)
                {
                    this.baseConstants = new(inputRect);
                    this.inputRectHardClampLTRB = new(
                        this.baseConstants.inputRectLTRB.X + 0.5f,
                        this.baseConstants.inputRectLTRB.Y + 0.5f,
                        this.baseConstants.inputRectLTRB.Z - 0.5f,
                        this.baseConstants.inputRectLTRB.W - 0.5f);
                }

                /// <summary>
                /// Half-open test: left and top are inclusive, right and bottom exclusive. The
                /// result is true only when both coordinates pass.
                /// </summary>
                public bool IsSamplePositionInBounds(ComputeSharp.Float2 samplePos)
                {
                    return ComputeSharp.Hlsl.All(samplePos >= (ComputeSharp.Float2)this.baseConstants.inputRectLTRB.XY & samplePos < (ComputeSharp.Float2)this.baseConstants.inputRectLTRB.ZW);
                }

                /// <summary>
                /// Clamps into the half-pixel-inset rect and samples there, without zeroing
                /// anything outside the input.
                /// </summary>
                public ComputeSharp.Float4 GetHardSampleNoCheck(ComputeSharp.Float2 samplePos)
                {
                    var hardSamplePos = ComputeSharp.Hlsl.Clamp(samplePos, this.inputRectHardClampLTRB.XY, this.inputRectHardClampLTRB.ZW);
                    return this.baseConstants.SampleInputAtPosition(hardSamplePos);
                }

                /// <summary>
                /// The clamped sample is taken before the bounds test. Positions outside the
                /// half-open input rect then return transparent zero instead of that sample.
                /// </summary>
                public ComputeSharp.Float4 GetHardSample(ComputeSharp.Float2 samplePos, bool isSamplePosInBounds)
                {
                    var hardSample = GetHardSampleNoCheck(samplePos);
                    if (!isSamplePosInBounds)
                    {
                        return (ComputeSharp.Float4)0.0f;
                    }
                    else
                    {
                        return hardSample;
                    }
                }

                public ComputeSharp.Float4 GetHardSample(ComputeSharp.Float2 samplePos)
                {
                    var isSamplePosInBounds = IsSamplePositionInBounds(samplePos);
                    return GetHardSample(samplePos, isSamplePosInBounds);
                }
            }

            /// <summary>
            /// Hard border that only clamps: positions outside the input read the nearest edge
            /// pixel's center instead of going transparent.
            /// </summary>
            internal readonly struct HardBorderNoRotationConstants : IBorderConstants
            {
                public readonly BaseHardBorderConstants baseConstants;

                public HardBorderNoRotationConstants(RectInt32 inputRect)
                {
                    this.baseConstants = new(inputRect);
                }

                public ComputeSharp.Float4 GetSample(ComputeSharp.Float2 samplePos)
                {
                    return this.baseConstants.GetHardSampleNoCheck(samplePos);
                }
            }

            /// <summary>
            /// Hard border that clamps and also returns zero outside the input rect, so the
            /// transformed image ends at a sharp transparent edge.
            /// </summary>
            internal readonly struct HardBorderConstants : IBorderConstants
            {
                public readonly BaseHardBorderConstants baseConstants;

                public HardBorderConstants(RectInt32 inputRect)
                {
                    this.baseConstants = new(inputRect);
                }

                public ComputeSharp.Float4 GetSample(ComputeSharp.Float2 samplePos)
                {
                    return this.baseConstants.GetHardSample(samplePos);
                }
            }

            /// <summary>
            /// 4x multisample pattern: a single offset rotated by 0°, 90°, 180° and 270° around the
            /// sample position.
            /// </summary>
            internal readonly struct Multisample4xConstants
            {
                private readonly ComputeSharp.Float2 unitOffset;

                public Multisample4xConstants(Vector2Double unitOffset)
                {
                    this.unitOffset = Unsafe.BitCast<Vector2Float, ComputeSharp.Float2>((Vector2Float)unitOffset);
                }

                public ComputeSharp.Float2 GetSamplePos1(ComputeSharp.Float2 samplePos) => samplePos + this.unitOffset;
                /// <summary>
                /// (-y, x) is the offset turned a quarter turn; the next two lines give the half
                /// turn and the three-quarter turn.
                /// </summary>
                public ComputeSharp.Float2 GetSamplePos2(ComputeSharp.Float2 samplePos) => samplePos + new ComputeSharp.Float2(-this.unitOffset.Y, this.unitOffset.X);
                public ComputeSharp.Float2 GetSamplePos3(ComputeSharp.Float2 samplePos) => samplePos + new ComputeSharp.Float2(-this.unitOffset.X, -this.unitOffset.Y);
                public ComputeSharp.Float2 GetSamplePos4(ComputeSharp.Float2 samplePos) => samplePos + new ComputeSharp.Float2(this.unitOffset.Y, -this.unitOffset.X);

                public ComputeSharp.Float4 CombineSamples(
                    ComputeSharp.Float4 sample1,
                    ComputeSharp.Float4 sample2,
                    ComputeSharp.Float4 sample3,
                    ComputeSharp.Float4 sample4)
                {
                    // Plain box average, with each of the four samples weighted 0.25.
                    return 0.25f * (sample1 + sample2 + sample3 + sample4);
                }

                public ComputeSharp.Float4 CombineSamples(
                    ComputeSharp.Float4 linearSample,
                    ComputeSharp.Float4 sample1,
                    ComputeSharp.Float4 sample2,
                    ComputeSharp.Float4 sample3,
                    ComputeSharp.Float4 sample4)
                {
                    // The linear sample weighs 0.5 and each offset sample 0.125. For example, a
                    // linear sample of 1 with all offset samples at 0 gives 0.5.
                    return ComputeSharp.Hlsl.Mad(linearSample, (ComputeSharp.Float4)0.5f, (sample1 + sample2 + sample3 + sample4) * OneEighth);
                }
            }

            /// <summary>
            /// Computes positions that make one linear sample act like nearest-neighbor upscaling
            /// by an integer factor S per axis, followed by linear downsampling. invScaleUp and
            /// negHalfInvScaleUp convert a scaled-up position a into source space as (a - 0.5)/S.
            /// </summary>
            internal readonly struct NearestNeighborUpLinearDownConstants
            {
                private readonly ComputeSharp.Float2 invScaleUp;
                private readonly ComputeSharp.Float2 negHalfInvScaleUp;
                private readonly ComputeSharp.Float2 scaleUpMinusOne;
                private readonly ComputeSharp.Float2 oneAndHalfMinusScaleUp;

                public NearestNeighborUpLinearDownConstants(Vector2Double scaleUp)
                {
                    this.invScaleUp = new((float)(1.0/scaleUp.X), (float)(1.0/scaleUp.Y));
                    this.negHalfInvScaleUp =  new((float)(-0.5/scaleUp.X), (float)(-0.5/scaleUp.Y));
                    this.scaleUpMinusOne = new((float)(scaleUp.X - 1.0), (float)(scaleUp.Y - 1.0));
                    this.oneAndHalfMinusScaleUp = new((float)(1.5 - scaleUp.X), (float)(1.5 - scaleUp.Y));
                }

                /// <summary>
                /// For most of each block, the result stays at floor(d) + 0.5, the center of the
                /// covering source texel. Over the block's last scaled-up pixel it ramps linearly
                /// to the next center. With S = 2, a = 2.5 and a = 3.0 both give 1.5, while a = 3.9
                /// gives d = 1.7, c = 0.7, e = 0.2 and f = 1.9. With S = 1, e is always 0.5 and f
                /// equals a.
                /// </summary>
                public ComputeSharp.Float2 GetLinearSamplePos(ComputeSharp.Float2 scaledUpPos)
                {
                    // d = a*S + (-0.5/S)
                    var d = ComputeSharp.Hlsl.Mad(scaledUpPos, this.invScaleUp, this.negHalfInvScaleUp);

                    // c = Frac(d)
                    var c = ComputeSharp.Hlsl.Frac(d);

                    // e = Max[0.5 - c, (c * (S - 1)) + (1.5 - S)]
                    var e = ComputeSharp.Hlsl.Max((ComputeSharp.Float2)0.5f - c, ComputeSharp.Hlsl.Mad(c, this.scaleUpMinusOne, this.oneAndHalfMinusScaleUp));

                    // f = d + e
                    var f = d + e;

                    return f;
                }

                /// <summary>
                /// Pure nearest neighbor: floors to the scaled-up pixel, carries its center back
                /// into source space, then snaps to that source texel's center. With S = 2 and a =
                /// 3.7: p = 3, r = 1.75, and the result is 1.5.
                /// </summary>
                public ComputeSharp.Float2 GetNearestSamplePos(ComputeSharp.Float2 scaledUpPos)
                {
                    var p = ComputeSharp.Hlsl.Floor(scaledUpPos);
                    var r = (p + (ComputeSharp.Float2)0.5f) * this.invScaleUp;
                    var rf = ComputeSharp.Hlsl.Floor(r);
                    return rf + (ComputeSharp.Float2)0.5f;
                }
            }

            /// <summary>
            /// Applies the same ramp as the struct above, split into a texel index and an in-block
            /// position so that four offset sample positions can share them.
            /// </summary>
            internal readonly struct NearestNeighborUpLinearMultisample4xDownConstants
            {
                private readonly ComputeSharp.Float2 invScaleUp;
                private readonly ComputeSharp.Float2 negHalfInvScaleUp;
                private readonly ComputeSharp.Float2 negScaleUp;
                private readonly ComputeSharp.Float2 oneMinusScaleUp;
                private readonly ComputeSharp.Float4 rampOffsets1;
                private readonly ComputeSharp.Float4 rampOffsets2;
                private readonly ComputeSharp.Float4 rampOffsets3;
                private readonly ComputeSharp.Float4 rampOffsets4;

                public NearestNeighborUpLinearMultisample4xDownConstants(
                    Vector2Double scaledUpUnitOffset,
                    Vector2Double scaleUp)
                {
                    this.invScaleUp = new((float)(1.0 / scaleUp.X), (float)(1.0 / scaleUp.Y));
                    this.negHalfInvScaleUp = new((float)(-0.5 / scaleUp.X), (float)(-0.5 / scaleUp.Y));
                    this.negScaleUp = new((float)(-scaleUp.X), (float)(-scaleUp.Y));
                    this.oneMinusScaleUp = new((float)(1.0 - scaleUp.X), (float)(1.0 - scaleUp.Y));

                    // The offset is rotated here in the same order as GetSamplePos1 through
                    // GetSamplePos4 of the 4x pattern, so sample n pairs with rampOffsetsN.
                    var u = (Vector2Float)scaledUpUnitOffset;
                    this.rampOffsets1 = GetRampOffsets(u.X, u.Y, scaleUp);
                    this.rampOffsets2 = GetRampOffsets(-u.Y, u.X, scaleUp);
                    this.rampOffsets3 = GetRampOffsets(-u.X, -u.Y, scaleUp);
                    this.rampOffsets4 = GetRampOffsets(u.Y, -u.X, scaleUp);
                }

                private static ComputeSharp.Float4 GetRampOffsets(double offsetX, double offsetY, Vector2Double scaleUp)
                {
                    // Packs offset + 1 - S into XY and offset + 1 into ZW; GetLinearSamplePos adds
                    // each to the block position before saturating.
                    return new((float)(offsetX + 1.0 - scaleUp.X), (float)(offsetY + 1.0 - scaleUp.Y), (float)(offsetX + 1.0), (float)(offsetY + 1.0));
                }

                /// <summary>
                /// Index b of the source texel whose block contains a; with S = 2 and a = 3.9, b =
                /// floor(1.7) = 1.
                /// </summary>
                public ComputeSharp.Float2 GetTexelPos(ComputeSharp.Float2 scaledUpPos)
                {
                    // b = floor(scaledUpPos/scaleUp - 0.5/scaleUp) = floor((scaledUpPos - 0.5)/scaleUp)
                    return ComputeSharp.Hlsl.Floor(ComputeSharp.Hlsl.Mad(scaledUpPos, this.invScaleUp, this.negHalfInvScaleUp));
                }

                /// <summary>
                /// Position m inside the block, in the range 0 up to S; with S = 2, a = 3.9 and b =
                /// 1, m = 1.4.
                /// </summary>
                public ComputeSharp.Float2 GetBlockPos(ComputeSharp.Float2 scaledUpPos, ComputeSharp.Float2 texelPos)
                {
                    // m = scaledUpPos - 0.5 - b*scaleUp;
                    return ComputeSharp.Hlsl.Mad(texelPos, this.negScaleUp, scaledUpPos - (ComputeSharp.Float2)0.5f);
                }

                /// <summary>
                /// Unoffset ramp: the result stays at b + 0.5 until m passes S - 1, then rises
                /// toward b + 1.5. Continuing the example gives 1 + 0.5 + 0.4 = 1.9, the same as
                /// NearestNeighborUpLinearDownConstants.
                /// </summary>
                public ComputeSharp.Float2 GetLinearSamplePos(ComputeSharp.Float2 texelPos, ComputeSharp.Float2 blockPos)
                {
                    // t = b + 0.5 + saturate(m + (1.0 - scaleUp))
                    return texelPos + (ComputeSharp.Float2)0.5f + ComputeSharp.Hlsl.Saturate(blockPos + this.oneMinusScaleUp);
                }

                public ComputeSharp.Float2 GetLinearSamplePos1(ComputeSharp.Float2 texelPos, ComputeSharp.Float2 blockPos) => GetLinearSamplePos(texelPos, blockPos, this.rampOffsets1);
                public ComputeSharp.Float2 GetLinearSamplePos2(ComputeSharp.Float2 texelPos, ComputeSharp.Float2 blockPos) => GetLinearSamplePos(texelPos, blockPos, this.rampOffsets2);
                public ComputeSharp.Float2 GetLinearSamplePos3(ComputeSharp.Float2 texelPos, ComputeSharp.Float2 blockPos) => GetLinearSamplePos(texelPos, blockPos, this.rampOffsets3);
                public ComputeSharp.Float2 GetLinearSamplePos4(ComputeSharp.Float2 texelPos, ComputeSharp.Float2 blockPos) => GetLinearSamplePos(texelPos, blockPos, this.rampOffsets4);

                /// <summary>
                /// With offset o, this is b - 0.5 + saturate(m + o + 1) + saturate(m + o + 1 - S).
                /// The first term handles an offset that lands in the previous block, and the
                /// second handles the ramp into the next block. With S = 2, b = 1, m = 0.1 and o =
                /// -0.3, it gives 1 - 0.5 + 0.8 + 0 = 1.3, the same as evaluating the ramp directly
                /// at a - 0.3.
                /// </summary>
                private static ComputeSharp.Float2 GetLinearSamplePos(ComputeSharp.Float2 texelPos, ComputeSharp.Float2 blockPos, ComputeSharp.Float4 rampOffsets)
                {
                    return
                        texelPos - (ComputeSharp.Float2)0.5f +
                        ComputeSharp.Hlsl.Saturate(blockPos + rampOffsets.XY) +
                        ComputeSharp.Hlsl.Saturate(blockPos + rampOffsets.ZW);
                }

                public ComputeSharp.Float4 CombineSamples(
                    ComputeSharp.Float4 linearSample,
                    ComputeSharp.Float4 sample1,
                    ComputeSharp.Float4 sample2,
                    ComputeSharp.Float4 sample3,
                    ComputeSharp.Float4 sample4)
                {
                    // Uses the same 0.5 / 0.125 weighting as Multisample4xConstants.
                    return ComputeSharp.Hlsl.Mad(linearSample, (ComputeSharp.Float4)0.5f, (sample1 + sample2 + sample3 + sample4) * OneEighth);
                }
            }

            /// <summary>
            /// Source-space margin added around the inverse-mapped rect in
            /// OnMapOutputRectToInputRects. Each subclass sets it once through the constructor.
            /// </summary>
            private readonly double inputFromOutputTxPadding;
            /// <summary>
            /// The forward matrix maps input to output. Its inverse is kept beside it and drives
            /// both shader selection and output-to-input mapping. Both start as identity.
            /// </summary>
            private Matrix3x2Double transformMatrix = Matrix3x2Double.Identity;
            private Matrix3x2Double invTransformMatrix = Matrix3x2Double.Identity;
            private BorderMode borderMode;
            /// <summary>
            /// Defaults to linear min, mag and mip filtering until the Filter setter changes it.
            /// </summary>
            private TextureFilter filter = TextureFilter.MinMagMipLinear;
            /// <summary>
            /// Last input rect reported by Direct2D. It is set in OnMapInputRectsToOutputRect and
            /// passed to the shader factory methods, where the border constants use it.
            /// </summary>
            private RectInt32 inputRect;

            protected BaseDrawTransform(IDeviceEffectContext effectContext, double inputFromOutputTxPadding)
                : base(effectContext)
            {
                this.inputFromOutputTxPadding = inputFromOutputTxPadding;
            }

            /// <summary>
            /// Exactly one input; the rect-mapping methods throw when given any other count.
            /// </summary>
            public override int InputCount => 1;

            public Matrix3x2Double TransformMatrix { get => this.transformMatrix; set => SetTransformMatrix(value); }

            /// <summary>
            /// Subclasses receive the inverse, because the constant structs map each scene position
            /// back to a sample position.
            /// </summary>
            protected Matrix3x2Double InverseTransformMatrix => this.invTransformMatrix;

            public BorderMode BorderMode
            {
                get
                {
                    return this.borderMode;
                }

                set
                {
                    // The shader is rebuilt only when the value actually changes, so assigning the
                    // current value does no work; Filter follows the same rule.
                    if (value != this.borderMode)
                    {
                        this.borderMode = value;
                        UpdatePixelShader();
                    }
                }
            }

            public TextureFilter Filter
            {
                get
                {
                    return this.filter;
                }

                set
                {
                    if (value != this.filter)
                    {
                        this.filter = value;
                        UpdatePixelShader();
                    }
                }
            }

            protected RectInt32 InputRect => this.inputRect;

            /// <summary>
            /// Draw info becomes available here. Earlier UpdatePixelShader calls return early in
            /// SetPixelShader while DrawInfo is null, so the shader is applied now, before the base
            /// runs.
            /// </summary>
            protected override void OnSetDrawInfo()
            {
                UpdatePixelShader();
                base.OnSetDrawInfo();
            }

            protected void UpdatePixelShader()
            {
                var descriptor = GetPixelShader();
                SetPixelShader(in descriptor);
            }

            /// <summary>
            /// Chooses the cheapest shader the inverse matrix allows, using exact comparisons. An
            /// identity linear part selects translation only, even when the offset is zero. A
            /// diagonal linear part selects scale only or scale plus translation. Any off-diagonal
            /// term, as with a rotation, selects the full matrix. For example, the inverse of a
            /// uniform 2x scale is diagonal 0.5 with zero offset, so the scale-only shader is
            /// chosen.
            /// </summary>
            private ShaderDescriptor GetPixelShader()
            {
                // Any mode other than Soft is passed on as a hard border.
                bool hasSoftBorder = this.BorderMode == BorderMode.Soft;
                var invTM = InverseTransformMatrix;

                if (invTM.M11 == 1.0 &&
                    invTM.M12 == 0.0 &&
                    invTM.M21 == 0.0 &&
                    invTM.M22 == 1.0)
                {
                    return OnCreateTranslationOnlyShader(InputRect, invTM.Offset, hasSoftBorder);
                }

                if (invTM.M12 == 0.0 &&
                    invTM.M21 == 0.0)
                {
                    if (invTM.Offset == Vector2Double.Zero)
                    {
                        return OnCreateScaleOnlyShader(InputRect, new Vector2Double(invTM.M11, invTM.M22), hasSoftBorder);
                    }
                    else
                    {
                        return OnCreateScaleTranslationOnlyShader(InputRect, new Vector2Double(invTM.M11, invTM.M22), invTM.Offset, hasSoftBorder);
                    }
                }

                return OnCreateMatrixShader(InputRect, invTM, hasSoftBorder);
            }

            protected abstract ShaderDescriptor OnCreateTranslationOnlyShader(RectInt32 inputRect, Vector2Double offset, bool softBorder);
            protected abstract ShaderDescriptor OnCreateScaleOnlyShader(RectInt32 inputRect, Vector2Double scale, bool softBorder);
            protected abstract ShaderDescriptor OnCreateScaleTranslationOnlyShader(RectInt32 inputRect, Vector2Double scale, Vector2Double offset, bool softBorder);
            protected abstract ShaderDescriptor OnCreateMatrixShader(RectInt32 inputRect, Matrix3x2Double transformMatrix, bool softBorder);

            private void SetPixelShader(scoped in ShaderDescriptor descriptor)
            {
                SetPixelShader(in descriptor.ID, descriptor.Bytecode.Span, descriptor.ConstantBuffer.Span, descriptor.Filter);
            }

            /// <summary>
            /// Does nothing until both the effect context and the draw info exist. The bytecode is
            /// loaded under its ID before DrawInfo selects that ID; the constants and input 0's
            /// filter are set afterwards.
            /// </summary>
            protected void SetPixelShader(in ShaderID shaderID, ReadOnlySpan<byte> shaderBytecode, ReadOnlySpan<byte> shaderConstantsBuffer, TextureFilter filter)
            {
                if (this.EffectContext is null || this.DrawInfo is null)
                {
                    return;
                }

                this.EffectContext.LoadPixelShader(in shaderID, shaderBytecode);
                this.DrawInfo.SetPixelShader(in shaderID, PixelOptions.None);
                this.DrawInfo.SetPixelShaderConstantBuffer(shaderConstantsBuffer);

                this.DrawInfo.SetInputDescription(0, filter);
            }

            /// <summary>
            /// Stores the single input rect and rebuilds the shader, because the border constants
            /// embed that rect. It then maps the rect forward to get the output rect.
            /// </summary>
            protected override void OnMapInputRectsToOutputRect(
                ReadOnlySpan<RectInt32> inputRects,
                ReadOnlySpan<RectInt32> inputOpaqueSubRects,
                out RectInt32 outputRect,
                out RectInt32 outputOpaqueSubRect)
            {
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1, "inputRects.Length");

                this.inputRect = inputRects[0];

                UpdatePixelShader();
                // Sends the whole input rect through MapInvalidRect, so the output rect takes the
                // same forward path as an invalidated region.
                MapInvalidRect(0, this.inputRect, out outputRect);

                // Reports no opaque region, regardless of the input's opaque sub-rect.
                outputOpaqueSubRect = RectInt32.Zero;
            }

            /// <summary>
            /// Forward mapping with no padding, rounded out to pixel bounds; any input index other
            /// than 0 throws.
            /// </summary>
            protected override void OnMapInvalidRect(int inputIndex, RectInt32 invalidInputRect, out RectInt32 invalidOutputRect)
            {
                if (inputIndex != 0)
                {
                    throw new IndexOutOfRangeException();
                }

                invalidOutputRect = Transform(invalidInputRect, this.transformMatrix, 0.0, 0.0, true);
            }

            protected override void OnMapOutputRectToInputRects(RectInt32 outputRect, Span<RectInt32> inputRects)
            {
                ArgumentOutOfRangeException.ThrowIfNotEqual(inputRects.Length, 1, "inputRects.Length");

                // Inverse mapping, padded after the transform by inputFromOutputTxPadding and
                // rounded outward to whole pixels.
                inputRects[0] = Transform(outputRect, this.invTransformMatrix, 0.0, this.inputFromOutputTxPadding, false);
            }

            /// <summary>
            /// Transforms all four corners and takes their bounding box, which stays correct under
            /// rotation, skew and flips. Pre-padding inflates the rect before the transform;
            /// post-padding and outward rounding apply only on the non-pixel-bounds path. For
            /// example, rect (0, 0, 10, 10) under a 0.5 scale maps to (0, 0, 5, 5), which
            /// post-padding of 1 turns into (-1, -1, 6, 6).
            /// </summary>
            private static RectInt32 Transform(RectInt32 rect, Matrix3x2Double matrix, double paddingPreTx, double paddingPostTx, bool usePixelBounds)
            {
                RectDouble paddedRect = RectDouble.Inflate((RectDouble)rect, paddingPreTx, paddingPreTx);
                var tl = matrix.Transform(paddedRect.TopLeft);
                var tr = matrix.Transform(paddedRect.TopRight);
                var bl = matrix.Transform(paddedRect.BottomLeft);
                var br = matrix.Transform(paddedRect.BottomRight);

                var rawTxBounds = RectDouble.FromEdges(
                    MathUtil.Min(tl.X, tr.X, bl.X, br.X),
                    MathUtil.Min(tl.Y, tr.Y, bl.Y, br.Y),
                    MathUtil.Max(tl.X, tr.X, bl.X, br.X),
                    MathUtil.Max(tl.Y, tr.Y, bl.Y, br.Y));

                if (usePixelBounds)
                {
                    return rawTxBounds.GetPixelBounds();
                }
                else
                {
                    var paddedTxBounds = RectDouble.FromEdges(
                        rawTxBounds.Left - paddingPostTx,
                        rawTxBounds.Top - paddingPostTx,
                        rawTxBounds.Right + paddingPostTx,
                        rawTxBounds.Bottom + paddingPostTx);
                    // Floor and ceiling round outward. The result is then clipped once in double
                    // and again in 64-bit integers, so narrowing to RectInt32 cannot overflow even
                    // for huge or infinite rects.
                    var conservativePixelBounds = RectDouble.Intersect(RectDouble.FromEdges(
                        Math.Floor(paddedTxBounds.Left),
                        Math.Floor(paddedTxBounds.Top),
                        Math.Ceiling(paddedTxBounds.Right),
                        Math.Ceiling(paddedTxBounds.Bottom)),
                        (RectDouble)RectInt32.LogicallyInfinite);
                    return (RectInt32)RectInt64.Intersect((RectInt64)conservativePixelBounds, (RectInt64)RectInt32.LogicallyInfinite);
                }
            }

            /// <summary>
            /// Computes pt.x·m0 + pt.y·m1 + m2 as two nested multiply-adds, the row-vector form
            /// MatrixConstants relies on.
            /// </summary>
            protected static ComputeSharp.Float2 TransformPoint(ComputeSharp.Float2 pt, ComputeSharp.Float2 m0, ComputeSharp.Float2 m1, ComputeSharp.Float2 m2)
            {
                return ComputeSharp.Hlsl.Mad(pt.XX, m0, ComputeSharp.Hlsl.Mad(pt.YY, m1, m2));
            }

            protected static ComputeSharp.Float2 TransformPoint(ComputeSharp.Float2 point, ComputeSharp.Float2 scale, ComputeSharp.Float2 offset)
            {
                return ComputeSharp.Hlsl.Mad(point, scale, offset);
            }

            /// <summary>
            /// Integer scale-up factor for each row, taken from the lengths of rows (M11, M12) and
            /// (M21, M22).
            /// </summary>
            protected static Vector2Double GetNearestNeighborScaleUpFactor(in Matrix3x2Double transformMatrix)
            {
                return new Vector2Double(
                    GetNearestNeighborScaleUpFactor(transformMatrix.M11, transformMatrix.M12),
                    GetNearestNeighborScaleUpFactor(transformMatrix.M21, transformMatrix.M22));
            }

            private static double GetNearestNeighborScaleUpFactor(double m1, double m2)
            {
                // The length of the row vector:
                // len = lenOf(m1, m2)
                // Always scale up by an integer:
                // scaleFactor >= 1.0 && isInteger(scaleFactor)
                var m = (m2 == 0.0) ? Math.Abs(m1) : Math.Sqrt(m1 * m1 + m2 * m2);
                // Rounds the row length up and never returns less than 1. A length of 2.5 gives 3,
                // a 45° rotation with unit scale has length 1 and gives 1, and a length of 0.3
                // gives 1. When m2 is 0, the length is just |m1|, so the square root is skipped.
                var factor = Math.Max(1.0, Math.Ceiling(m));

                return factor;
            }

            /// <summary>
            /// Scales each of the 16 unit offsets component-wise; a scale of (2, 1) turns (1/16,
            /// -3/16) into (2/16, -3/16). Each call allocates a new array.
            /// </summary>
            protected static Vector2Float[] GetMsaa16xOffsets(Vector2Double scale)
            {
                var result = new Vector2Float[Msaa16xUnitOffsets.Length];

                for (int i = 0; i < result.Length; ++i)
                {
                    result[i] = (Vector2Float)((Vector2Double)Msaa16xUnitOffsets[i] * scale);
                }

                return result;
            }

            /// <summary>
            /// Maps each unit offset through the matrix's Transform rather than a per-axis scale,
            /// so rotation and skew reshape the pattern as well.
            /// </summary>
            protected static Vector2Float[] GetMsaa16xOffsets(Matrix3x2Double matrix)
            {
                var result = new Vector2Float[Msaa16xUnitOffsets.Length];

                for (int i = 0; i < result.Length; ++i)
                {
                    result[i] = (Vector2Float)matrix.Transform((Vector2Double)Msaa16xUnitOffsets[i]);
                }

                return result;
            }
        }
    }
}
