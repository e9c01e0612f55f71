/*
 * Two pixel shaders for a 16x multisample affine transform effect in Direct2D. The scale-only
 * hard-border shader is shown here only as the native entry point Direct2D calls to create its
 * effect. The scale-and-translation soft-border shader is built from an input rectangle, an
 * inverse scale and an inverse offset. For each output pixel it maps the scene position back into
 * input space and derives sixteen sample positions around that point. It reads the input at each
 * position through the soft-border constants and merges the sixteen colors into one result.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class AffineTransform2DEffect2
{
    internal sealed partial class Multisample16xDrawTransform
        : BaseDrawTransform
    {
        internal readonly unsafe partial struct ScaleOnlyHardBorderShader
            : ComputeSharp.D2D1.ID2D1PixelShader
        {
            /// <summary>
            /// Native code calls this effect factory directly with the stdcall convention, so it
            /// has to stay static and use only unmanaged parameter and return types.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static int CreateEffect(void** effectImpl)
            {
                // The int returned is the status code from ComputeSharp's effect creation, which
                // writes the new effect object through effectImpl.
                return D2D1PixelShaderEffect.CreateEffectUnsafe<ScaleOnlyHardBorderShader>(effectImpl);
            }
        }
    
        [D2DGeneratedPixelShaderDescriptor]
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DRequiresScenePosition]
        internal readonly unsafe partial struct ScaleTranslationOnlySoftBorderShader
            : ComputeSharp.D2D1.ID2D1PixelShader
        {
            /// <summary>
            /// Built from the input rectangle; every sample read in Execute goes through it.
            /// </summary>
            private readonly SoftBorderConstants borderConstants;
            /// <summary>
            /// Holds the inverse scale and offset that map output scene coordinates back to input
            /// sample coordinates.
            /// </summary>
            private readonly ScaleTranslationOnlyConstants transformConstants;
            /// <summary>
            /// Holds the sixteen sample offsets; they are derived from the inverse scale, so they
            /// change whenever the scale changes.
            /// </summary>
            private readonly Multisample16xConstants multisample16xConstants;

            public ScaleTranslationOnlySoftBorderShader(
                RectInt32 inputRect,
                Vector2Double invScale,
                Vector2Double invOffset)
            {
                this.borderConstants = new(inputRect);
                this.transformConstants = new(invScale, invOffset);
                // The offsets are computed once on the CPU here from invScale, not per pixel in
                // the shader.
                this.multisample16xConstants = new(GetMsaa16xOffsets(invScale));
            }
            
            /// <summary>
            /// Every pixel follows the same fixed path: one transformed center, sixteen offset
            /// positions, sixteen border-aware reads, then one combine.
            /// </summary>
            public Float4 Execute()
            {
                // The scene position is available only because of the D2DRequiresScenePosition
                // attribute, and only its XY part is used.
                Float2 scenePos = D2D.GetScenePosition().XY;
                // The sixteen offsets are applied after this step, so they are measured in input
                // sample space, not output pixel space.
                Float2 samplePos = transformConstants.TransformSceneToSamplePosition(scenePos);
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
                // Sampling at arbitrary, non-pixel-aligned positions needs input 0 to be declared
                // complex, as the D2DInputComplex(0) attribute does.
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
                // The samples are passed in the same order as their positions were computed, which
                // keeps each color paired with its offset.
                Float4 result = multisample16xConstants.CombineSamples(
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

                return result;
            }
        }
    }
}
