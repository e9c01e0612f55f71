/*
 * Defines two scale-only Direct2D pixel shaders used by a 16x multisample draw transform: a
 * soft-border shader, of which only the native effect factory is given here, and a hard-border
 * shader. The hard-border shader's constructor packs an input rectangle and an inverse scale into
 * three constant groups. For each output pixel, Execute maps the pixel's scene position into input
 * space, derives sixteen sample positions around it, and reads each one through the border rules.
 * It then merges the sixteen colors into the single color returned for that pixel.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Direct2D1.Interop;
using PaintDotNet.Rendering;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class AffineTransform2DEffect2
    {
        internal sealed partial class Multisample16xDrawTransform
            : BaseDrawTransform
        {
            // Multisample16x Scale-only/do-nothing transform
            internal readonly partial struct ScaleOnlySoftBorderShader
                : ID2D1PixelShader
            {
                /// <summary>
                /// Marked as unmanaged-callable with the stdcall convention, so native code can
                /// invoke it through a function pointer; the int it returns is whatever
                /// CreateEffectUnsafe reports.
                /// </summary>
                [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
                internal static unsafe int CreateEffect(void** effectImpl)
                {
                    // Passes the caller's effectImpl pointer through unchanged, so the created
                    // effect instance is written wherever native code asked.
                    return D2D1PixelShaderEffect.CreateEffectUnsafe<ScaleOnlySoftBorderShader>(effectImpl);
                }
            }

            // Multisample16x Scale-only/do-nothing transform with Hard Border
            [D2DInputCount(1)]
            [D2DInputComplex(0)]
            [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
            [D2DRequiresScenePosition]
            [D2DGeneratedPixelShaderDescriptor]
            internal readonly partial struct ScaleOnlyHardBorderShader
                : ID2D1PixelShader
            {
                /// <summary>
                /// Built from inputRect only; every sample read in Execute goes through it, so it
                /// decides how each position relates to the hard border.
                /// </summary>
                private readonly BaseDrawTransform.HardBorderNoRotationConstants borderConstants;
                /// <summary>
                /// Holds the inverse scale that maps output scene positions back into input sample
                /// space.
                /// </summary>
                private readonly BaseDrawTransform.ScaleOnlyConstants transformConstants;
                /// <summary>
                /// Holds the sixteen sample offsets, so the spread of sub-samples follows the
                /// scale, not a fixed pixel grid.
                /// </summary>
                private readonly BaseDrawTransform.Multisample16xConstants multisample16xConstants;

                public ScaleOnlyHardBorderShader(RectInt32 inputRect, Vector2Double invScale)
                {
                    this.borderConstants = new(inputRect);
                    this.transformConstants = new(invScale);
                    // The offsets come from invScale as well, so changing the scale changes both
                    // the mapping and the sub-sample pattern together.
                    this.multisample16xConstants = new(GetMsaa16xOffsets(invScale));
                }

                public Float4 Execute()
                {
                    // Scene position is available here because the struct declares that it
                    // requires it; only the X and Y components are used.
                    Float2 scenePos = D2D.GetScenePosition().XY;
                    Float2 samplePos = this.transformConstants.TransformSceneToSamplePosition(scenePos);

                    // Each of the sixteen positions is derived from the same mapped center, so all
                    // sub-samples cluster around one point in input space.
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

                    // The border rules are applied to every sub-sample separately, before
                    // combining, so a pixel straddling the rectangle's edge mixes inside and
                    // outside results rather than being clipped as a whole.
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

                    // Reduces the sixteen border-checked samples to the single color written for
                    // this output pixel.
                    return this.multisample16xConstants.CombineSamples(
                        sample1, sample2,  sample3,  sample4, 
                        sample5, sample6,  sample7,  sample8, 
                        sample9, sample10, sample11, sample12,
                        sample13, sample14, sample15, sample16);
                }
            }
        }
    }
}
