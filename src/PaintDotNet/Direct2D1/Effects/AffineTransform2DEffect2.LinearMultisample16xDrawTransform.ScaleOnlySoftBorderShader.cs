/*
 * Resamples one input image with a scale-only affine transform and 16x multisampling, as Direct2D
 * pixel shaders generated through ComputeSharp.D2D1. For each output pixel, the soft-border shader
 * takes the scene position and maps it into input space with the inverse scale. It then takes one
 * centre sample plus sixteen offset samples through the border constants and merges them in the
 * multisample constants. Each shader holds three constant groups, all built from the input
 * rectangle and the inverse scale. The hard-border variant uses the same transform and offset
 * setup, with point filtering on its input.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class AffineTransform2DEffect2
        : CustomEffect<AffineTransform2DEffect2.Props>
    {
        internal sealed partial class LinearMultisample16xDrawTransform
            : BaseDrawTransform
        {
            [D2DInputCount(1)]
            [D2DInputComplex(0)]
            [D2DRequiresScenePosition]
            [D2DGeneratedPixelShaderDescriptor]
            internal readonly partial struct ScaleOnlySoftBorderShader
                : ID2D1PixelShader
            {
                /// <summary>
                /// Builds every constant group once per shader instance, so Execute only reads
                /// fields and never recomputes setup for each pixel.
                /// </summary>
                public ScaleOnlySoftBorderShader(
                    RectInt32 inputRect,
                    Vector2Double invScale)
                {
                    this.borderConstants = new SoftBorderConstants(inputRect);
                    this.transformConstants = new ScaleOnlyConstants(invScale);
                    // The sixteen offsets come from invScale, so how far the samples spread
                    // depends on the inverse scale given here.
                    this.multisample16xConstants = new Multisample16xConstants(GetMsaa16xOffsets(invScale));
                }

                /// <summary>
                /// Runs once per output pixel. It has no branches: seventeen positions are
                /// computed, seventeen samples are read, and one combined colour is returned.
                /// </summary>
                public Float4 Execute()
                {
                    // GetScenePosition is only usable because the struct carries
                    // D2DRequiresScenePosition. XY keeps the pixel's 2D position and drops the
                    // other two components.
                    Float2 scenePos = D2D.GetScenePosition().XY;
                    // Maps the output pixel into input coordinates. All sixteen offsets below are
                    // taken relative to this point.
                    Float2 samplePos = this.transformConstants.TransformSceneToSamplePosition(scenePos);
                    // Each GetSamplePosN shifts the same base position by one stored offset. The
                    // numbering must line up with the sample order that CombineSamples expects.
                    Float2 samplePos1 = this.multisample16xConstants.GetSamplePos1(samplePos);
                    Float2 samplePos2 = this.multisample16xConstants.GetSamplePos2(samplePos);
                    Float2 samplePos3 = this.multisample16xConstants.GetSamplePos3(samplePos);
                    Float2 samplePos4 = this.multisample16xConstants.GetSamplePos4(samplePos);
                    Float2 samplePos5 = this.multisample16xConstants.GetSamplePos5(samplePos);
                    Float2 samplePos6 = this.multisample16xConstants.GetSamplePos6(samplePos);
                    Float2 samplePos7 = this.multisample16xConstants.GetSamplePos7(samplePos);
                    Float2 samplePos8 = this.multisample16xConstants.GetSamplePos8(samplePos);
                    Float2 samplePos9 = this.multisample16xConstants.GetSamplePos9(samplePos);
                    Float2 samplePos10 = this.multisample16xConstants.GetSamplePos10(samplePos);
                    Float2 samplePos11 = this.multisample16xConstants.GetSamplePos11(samplePos);
                    Float2 samplePos12 = this.multisample16xConstants.GetSamplePos12(samplePos);
                    Float2 samplePos13 = this.multisample16xConstants.GetSamplePos13(samplePos);
                    Float2 samplePos14 = this.multisample16xConstants.GetSamplePos14(samplePos);
                    Float2 samplePos15 = this.multisample16xConstants.GetSamplePos15(samplePos);
                    Float2 samplePos16 = this.multisample16xConstants.GetSamplePos16(samplePos);

                    // The unshifted sample is read alongside the sixteen offset samples and passed
                    // separately as the first argument to CombineSamples.
                    Float4 linearSample = this.borderConstants.GetSample(samplePos);
                    Float4 sample1 = this.borderConstants.GetSample(samplePos1);
                    Float4 sample2 = this.borderConstants.GetSample(samplePos2);
                    Float4 sample3 = this.borderConstants.GetSample(samplePos3);
                    Float4 sample4 = this.borderConstants.GetSample(samplePos4);
                    Float4 sample5 = this.borderConstants.GetSample(samplePos5);
                    Float4 sample6 = this.borderConstants.GetSample(samplePos6);
                    Float4 sample7 = this.borderConstants.GetSample(samplePos7);
                    Float4 sample8 = this.borderConstants.GetSample(samplePos8);
                    Float4 sample9 = this.borderConstants.GetSample(samplePos9);
                    Float4 sample10 = this.borderConstants.GetSample(samplePos10);
                    Float4 sample11 = this.borderConstants.GetSample(samplePos11);
                    Float4 sample12 = this.borderConstants.GetSample(samplePos12);
                    Float4 sample13 = this.borderConstants.GetSample(samplePos13);
                    Float4 sample14 = this.borderConstants.GetSample(samplePos14);
                    Float4 sample15 = this.borderConstants.GetSample(samplePos15);
                    Float4 sample16 = this.borderConstants.GetSample(samplePos16);

                    // Argument order matters here: the centre sample comes first, followed by
                    // samples 1 to 16 in the same order as their positions.
                    return this.multisample16xConstants.CombineSamples(
                        linearSample,
                        sample1,
                        sample2,
                        sample3,
                        sample4,
                        sample5,
                        sample6,
                        sample7,
                        sample8,
                        sample9,
                        sample10,
                        sample11,
                        sample12,
                        sample13,
                        sample14,
                        sample15,
                        sample16);
                }

                /// <summary>
                /// Uses the stdcall convention and is marked UnmanagedCallersOnly, so native code
                /// can call it through a function pointer, but managed code cannot call it
                /// directly.
                /// </summary>
                [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
                internal static unsafe int CreateEffect(void** effectImpl)
                {
                    // Returns the int status from CreateEffectUnsafe, which builds the effect for
                    // this shader type and writes it through effectImpl.
                    return D2D1PixelShaderEffect.CreateEffectUnsafe<ScaleOnlySoftBorderShader>(effectImpl);
                }
            }

            [D2DInputCount(1)]
            [D2DInputComplex(0)]
            [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
            [D2DRequiresScenePosition]
            [D2DGeneratedPixelShaderDescriptor]
            internal readonly partial struct ScaleOnlyHardBorderShader(
                RectInt32 inputRect,
                Vector2Double invScale)
                : ID2D1PixelShader
            {
                /// <summary>
                /// The primary-constructor parameters initialise these fields. Unlike the
                /// soft-border shader, this variant declares MinMagMipPoint filtering for input 0
                /// and builds its border constants with HardBorderNoRotationConstants.
                /// </summary>
                private readonly HardBorderNoRotationConstants borderConstants = new(inputRect);
                private readonly ScaleOnlyConstants transformConstants = new(invScale);
                /// <summary>
                /// The offsets are derived from invScale in the same way as in the soft-border
                /// shader, so both variants spread their samples identically.
                /// </summary>
                private readonly Multisample16xConstants multisample16xConstants = new(GetMsaa16xOffsets(invScale));
            }
        }
    }
}
