/*
 * Defines Direct2D pixel shaders for the 16-sample path of an affine transform that only
 * translates. The soft-border shader gets a native entry point that builds its Direct2D effect
 * through ComputeSharp. The hard-border shader maps each output pixel's scene position back into
 * input space with a translation. It then spreads sixteen sample positions around that point from
 * a fixed offset table, reads the input at each one through its border constants, and merges the
 * sixteen reads into one color. The constants are set once in the constructor and never change, so
 * each pixel depends only on its scene position and the input.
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
        internal sealed partial class Multisample16xDrawTransform
            : BaseDrawTransform
        {
            internal readonly partial struct TranslationOnlySoftBorderShader
                : ID2D1PixelShader
            {
                /// <summary>
                /// Uses the stdcall convention for native callers, so its address can be handed to
                /// Direct2D as an effect factory; the language forbids calling it directly from
                /// managed code.
                /// </summary>
                [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
                internal static unsafe int CreateEffect(void** effectImpl)
                {
                    // Returns ComputeSharp's status code unchanged, so a failed creation reaches
                    // the native caller as-is.
                    return D2D1PixelShaderEffect.CreateEffectUnsafe<TranslationOnlySoftBorderShader>(effectImpl);
                }
            }

            [D2DInputCount(1)]
            [D2DInputComplex(0)]
            [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
            [D2DRequiresScenePosition]
            [D2DGeneratedPixelShaderDescriptor]
            internal readonly partial struct TranslationOnlyHardBorderShader
                : ID2D1PixelShader
            {
                /// <summary>
                /// Built from the input rectangle; every one of the sixteen reads in Execute goes
                /// through it.
                /// </summary>
                private readonly HardBorderNoRotationConstants borderConstants;
                /// <summary>
                /// Holds the inverse offset that takes scene positions to input sample positions.
                /// </summary>
                private readonly TranslationOnlyConstants transformConstants;
                /// <summary>
                /// Holds the sixteen sample offsets and the merge step, built from the shared
                /// Msaa16xUnitOffsets table.
                /// </summary>
                private readonly Multisample16xConstants multisample16xConstants;

                /// <summary>
                /// invOffset is the inverse of the translation, because the shader maps output
                /// pixels back to input positions rather than pushing input pixels forward.
                /// </summary>
                public TranslationOnlyHardBorderShader(RectInt32 inputRect, Vector2Double invOffset)
                {
                    borderConstants = new HardBorderNoRotationConstants(inputRect);
                    transformConstants = new TranslationOnlyConstants(invOffset);
                    multisample16xConstants = new Multisample16xConstants(Msaa16xUnitOffsets);
                }

                /// <summary>
                /// Runs once per output pixel.
                /// </summary>
                public Float4 Execute()
                {
                    // Needs the D2DRequiresScenePosition attribute on this struct to get a valid
                    // position; only the XY part is used.
                    Float2 scenePos = D2D.GetScenePosition().XY;
                    // The translation is applied once here, and all sixteen positions below are
                    // derived from this single point.
                    Float2 samplePos = transformConstants.TransformSceneToSamplePosition(scenePos);

                    // Each of the sixteen positions pairs the same translated point with one entry
                    // of the offset table.
                    Float2 samplePos1 = multisample16xConstants.GetSamplePos1(samplePos);
                    Float2 samplePos2 = multisample16xConstants.GetSamplePos2(samplePos);
                    Float2 samplePos3 = multisample16xConstants.GetSamplePos3(samplePos);
                    Float2 samplePos4 = multisample16xConstants.GetSamplePos4(samplePos);
                    Float2 samplePos5 = multisample16xConstants.GetSamplePos5(samplePos);
                    Float2 samplePos6 = multisample16xConstants.GetSamplePos6(samplePos);
                    Float2 samplePos7 = multisample16xConstants.GetSamplePos7(samplePos);
                    Float2 samplePos8 = multisample16xConstants.GetSamplePos8(samplePos);
                    Float2 samplePos9 = multisample16xConstants.GetSamplePos9(samplePos);
                    Float2 samplePos10 = multisample16xConstants.GetSamplePos10(samplePos);
                    Float2 samplePos11 = multisample16xConstants.GetSamplePos11(samplePos);
                    Float2 samplePos12 = multisample16xConstants.GetSamplePos12(samplePos);
                    Float2 samplePos13 = multisample16xConstants.GetSamplePos13(samplePos);
                    Float2 samplePos14 = multisample16xConstants.GetSamplePos14(samplePos);
                    Float2 samplePos15 = multisample16xConstants.GetSamplePos15(samplePos);
                    Float2 samplePos16 = multisample16xConstants.GetSamplePos16(samplePos);

                    // The input is declared complex with point filtering, so these reads may land
                    // at arbitrary positions and the sampler does not smooth them.
                    Float4 sample1 = borderConstants.GetSample(samplePos1);
                    Float4 sample2 = borderConstants.GetSample(samplePos2);
                    Float4 sample3 = borderConstants.GetSample(samplePos3);
                    Float4 sample4 = borderConstants.GetSample(samplePos4);
                    Float4 sample5 = borderConstants.GetSample(samplePos5);
                    Float4 sample6 = borderConstants.GetSample(samplePos6);
                    Float4 sample7 = borderConstants.GetSample(samplePos7);
                    Float4 sample8 = borderConstants.GetSample(samplePos8);
                    Float4 sample9 = borderConstants.GetSample(samplePos9);
                    Float4 sample10 = borderConstants.GetSample(samplePos10);
                    Float4 sample11 = borderConstants.GetSample(samplePos11);
                    Float4 sample12 = borderConstants.GetSample(samplePos12);
                    Float4 sample13 = borderConstants.GetSample(samplePos13);
                    Float4 sample14 = borderConstants.GetSample(samplePos14);
                    Float4 sample15 = borderConstants.GetSample(samplePos15);
                    Float4 sample16 = borderConstants.GetSample(samplePos16);

                    // Merging waits until all sixteen reads are done and yields one color for this
                    // pixel.
                    Float4 sample = multisample16xConstants.CombineSamples(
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

                    // The merged color is the pixel's output; no further step follows.
                    return sample;
                }
            }
        }
    }
}
