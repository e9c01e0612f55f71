/*
 * Two Direct2D pixel shaders, built with ComputeSharp.D2D1, draw one input image under a transform
 * made only of scale and translation, using 16 samples per output pixel. For each output pixel,
 * Execute reads the scene position and maps it back into input space through the transform
 * constants. The multisample constants then spread that point into sixteen sample positions, and
 * each position is read through the border constants. CombineSamples folds the sixteen colors into
 * the returned pixel. The soft-border and hard-border shaders run this same pipeline and differ
 * only in the border constants they sample through; CreateEffect gives native code a factory for
 * the soft-border shader.
 */
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class AffineTransform2DEffect2
        : CustomEffect<AffineTransform2DEffect2.Props>
    {
        internal sealed partial class Multisample16xDrawTransform
            : BaseDrawTransform
        {
            internal readonly partial struct ScaleTranslationOnlySoftBorderShader
                : ID2D1PixelShader
            {
                /// <summary>
                /// Runs once per output pixel. It keeps no state between pixels, so every result
                /// depends only on the scene position and the constant fields.
                /// </summary>
                public float4 Execute()
                {
                    // Only X and Y of the scene position are used. It is measured in output
                    // (scene) coordinates, before any transform.
                    float2 scenePos = D2D.GetScenePosition().XY;
                    // Moves the pixel position from output space into input space, using the
                    // inverse scale and offset that the transform constants were built from.
                    float2 samplePos = this.transformConstants.TransformSceneToSamplePosition(scenePos);
                    // All sixteen positions derive from the same transformed point, so the sample
                    // pattern moves with the pixel. Each getter applies its own offset, which was
                    // fixed when the shader was constructed.
                    float2 samplePos1 = this.multisample16xConstants.GetSamplePos1(samplePos);
                    float2 samplePos2 = this.multisample16xConstants.GetSamplePos2(samplePos);
                    float2 samplePos3 = this.multisample16xConstants.GetSamplePos3(samplePos);
                    float2 samplePos4 = this.multisample16xConstants.GetSamplePos4(samplePos);
                    float2 samplePos5 = this.multisample16xConstants.GetSamplePos5(samplePos);
                    float2 samplePos6 = this.multisample16xConstants.GetSamplePos6(samplePos);
                    float2 samplePos7 = this.multisample16xConstants.GetSamplePos7(samplePos);
                    float2 samplePos8 = this.multisample16xConstants.GetSamplePos8(samplePos);
                    float2 samplePos9 = this.multisample16xConstants.GetSamplePos9(samplePos);
                    float2 samplePos10 = this.multisample16xConstants.GetSamplePos10(samplePos);
                    float2 samplePos11 = this.multisample16xConstants.GetSamplePos11(samplePos);
                    float2 samplePos12 = this.multisample16xConstants.GetSamplePos12(samplePos);
                    float2 samplePos13 = this.multisample16xConstants.GetSamplePos13(samplePos);
                    float2 samplePos14 = this.multisample16xConstants.GetSamplePos14(samplePos);
                    float2 samplePos15 = this.multisample16xConstants.GetSamplePos15(samplePos);
                    float2 samplePos16 = this.multisample16xConstants.GetSamplePos16(samplePos);

                    // Every read goes through the border constants rather than the input directly,
                    // so positions that fall outside the input rectangle are handled by the border
                    // rule. No read depends on another, so their order does not matter.
                    float4 sample1 = this.borderConstants.GetSample(samplePos1);
                    float4 sample2 = this.borderConstants.GetSample(samplePos2);
                    float4 sample3 = this.borderConstants.GetSample(samplePos3);
                    float4 sample4 = this.borderConstants.GetSample(samplePos4);
                    float4 sample5 = this.borderConstants.GetSample(samplePos5);
                    float4 sample6 = this.borderConstants.GetSample(samplePos6);
                    float4 sample7 = this.borderConstants.GetSample(samplePos7);
                    float4 sample8 = this.borderConstants.GetSample(samplePos8);
                    float4 sample9 = this.borderConstants.GetSample(samplePos9);
                    float4 sample10 = this.borderConstants.GetSample(samplePos10);
                    float4 sample11 = this.borderConstants.GetSample(samplePos11);
                    float4 sample12 = this.borderConstants.GetSample(samplePos12);
                    float4 sample13 = this.borderConstants.GetSample(samplePos13);
                    float4 sample14 = this.borderConstants.GetSample(samplePos14);
                    float4 sample15 = this.borderConstants.GetSample(samplePos15);
                    float4 sample16 = this.borderConstants.GetSample(samplePos16);

                    // Reduces the sixteen colors to the single float4 written for this pixel. How
                    // the samples are weighted is decided by Multisample16xConstants, not here.
                    return this.multisample16xConstants.CombineSamples(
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
                /// Marked UnmanagedCallersOnly with stdcall, so managed code can't call this
                /// directly; a native function pointer to it is handed to Direct2D instead.
                /// </summary>
                [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
                internal static unsafe int CreateEffect(void** effectImpl)
                {
                    // Writes the new effect object through effectImpl and returns the status code
                    // to the native caller unchanged.
                    return D2D1PixelShaderEffect.CreateEffectUnsafe<ScaleTranslationOnlySoftBorderShader>(effectImpl);
                }
            }

            [D2DInputCount(1)]
            [D2DInputComplex(0)]
            [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
            [D2DRequiresScenePosition]
            [D2DGeneratedPixelShaderDescriptor]
            internal readonly partial struct ScaleTranslationOnlyHardBorderShader
                : ID2D1PixelShader
            {
                /// <summary>
                /// These three readonly fields are the shader's whole input besides the image and
                /// the scene position. ComputeSharp passes them to the GPU as constants, so they
                /// are set once in the constructor and read by every pixel. The input is declared
                /// complex with point filtering, so samples may land anywhere in the input, and
                /// each read takes the nearest texel with no extra blending.
                /// </summary>
                private readonly HardBorderNoRotationConstants borderConstants;
                private readonly ScaleTranslationOnlyConstants transformConstants;
                private readonly Multisample16xConstants multisample16xConstants;

                /// <summary>
                /// inputRect bounds the valid input pixels; invScale and invOffset describe how
                /// output maps back to input.
                /// </summary>
                public ScaleTranslationOnlyHardBorderShader(
                    RectInt32 inputRect,
                    Vector2Double invScale,
                    Vector2Double invOffset)
                {
                    // Built from inputRect alone, so the hard-border test depends only on the
                    // input rectangle and not on the transform.
                    this.borderConstants = new HardBorderNoRotationConstants(inputRect);
                    // Stores the inverse scale and offset used by TransformSceneToSamplePosition.
                    // Because the transform has no rotation or shear, two per-axis values are
                    // enough to map positions.
                    this.transformConstants = new ScaleTranslationOnlyConstants(invScale, invOffset);
                    // The sixteen sample offsets are derived from invScale, so the sample pattern
                    // is worked out once per shader instance and changes when the scale changes,
                    // not per pixel.
                    this.multisample16xConstants = new Multisample16xConstants(GetMsaa16xOffsets(invScale));
                }

                /// <summary>
                /// Same steps as the soft-border shader's Execute; only the border constants type
                /// differs, so a change to one pipeline should be made to both.
                /// </summary>
                public float4 Execute()
                {
                    // Needs scene position, which the D2DRequiresScenePosition attribute on this
                    // shader makes available.
                    float2 scenePos = D2D.GetScenePosition().XY;
                    // Gives the input-space point around which all sixteen samples are placed.
                    float2 samplePos = this.transformConstants.TransformSceneToSamplePosition(scenePos);
                    // The sixteen positions are computed before any sampling, and each matches the
                    // sample read below with the same number.
                    float2 samplePos1 = this.multisample16xConstants.GetSamplePos1(samplePos);
                    float2 samplePos2 = this.multisample16xConstants.GetSamplePos2(samplePos);
                    float2 samplePos3 = this.multisample16xConstants.GetSamplePos3(samplePos);
                    float2 samplePos4 = this.multisample16xConstants.GetSamplePos4(samplePos);
                    float2 samplePos5 = this.multisample16xConstants.GetSamplePos5(samplePos);
                    float2 samplePos6 = this.multisample16xConstants.GetSamplePos6(samplePos);
                    float2 samplePos7 = this.multisample16xConstants.GetSamplePos7(samplePos);
                    float2 samplePos8 = this.multisample16xConstants.GetSamplePos8(samplePos);
                    float2 samplePos9 = this.multisample16xConstants.GetSamplePos9(samplePos);
                    float2 samplePos10 = this.multisample16xConstants.GetSamplePos10(samplePos);
                    float2 samplePos11 = this.multisample16xConstants.GetSamplePos11(samplePos);
                    float2 samplePos12 = this.multisample16xConstants.GetSamplePos12(samplePos);
                    float2 samplePos13 = this.multisample16xConstants.GetSamplePos13(samplePos);
                    float2 samplePos14 = this.multisample16xConstants.GetSamplePos14(samplePos);
                    float2 samplePos15 = this.multisample16xConstants.GetSamplePos15(samplePos);
                    float2 samplePos16 = this.multisample16xConstants.GetSamplePos16(samplePos);

                    // Each sample is read through the hard-border constants built from inputRect,
                    // which decide what a position outside the input returns.
                    float4 sample1 = this.borderConstants.GetSample(samplePos1);
                    float4 sample2 = this.borderConstants.GetSample(samplePos2);
                    float4 sample3 = this.borderConstants.GetSample(samplePos3);
                    float4 sample4 = this.borderConstants.GetSample(samplePos4);
                    float4 sample5 = this.borderConstants.GetSample(samplePos5);
                    float4 sample6 = this.borderConstants.GetSample(samplePos6);
                    float4 sample7 = this.borderConstants.GetSample(samplePos7);
                    float4 sample8 = this.borderConstants.GetSample(samplePos8);
                    float4 sample9 = this.borderConstants.GetSample(samplePos9);
                    float4 sample10 = this.borderConstants.GetSample(samplePos10);
                    float4 sample11 = this.borderConstants.GetSample(samplePos11);
                    float4 sample12 = this.borderConstants.GetSample(samplePos12);
                    float4 sample13 = this.borderConstants.GetSample(samplePos13);
                    float4 sample14 = this.borderConstants.GetSample(samplePos14);
                    float4 sample15 = this.borderConstants.GetSample(samplePos15);
                    float4 sample16 = this.borderConstants.GetSample(samplePos16);

                    // Sixteen samples go in and one float4 comes out as this pixel's color; the
                    // weighting belongs to Multisample16xConstants.
                    return this.multisample16xConstants.CombineSamples(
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
            }
        }
    }
}
