/*
 * Defines Direct2D pixel shaders for an affine transform effect whose transform is given only by
 * an inverse scale and an inverse offset. One shader is for soft borders and one for hard borders.
 * For each output pixel, the soft-border shader reads the pixel's scene position and maps it back
 * into input space with the transform constants. It then places sixteen sample points around that
 * position and reads each point, plus the centre, through the border constants. All seventeen
 * colours go to CombineSamples. The hard-border shader builds the same three groups of constants
 * from an input rectangle, the inverse scale and the inverse offset.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Numerics;
using static PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2;
using static PaintDotNet.Direct2D1.Effects.AffineTransform2DEffect2.BaseDrawTransform;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed unsafe partial class AffineTransform2DEffect2 : CustomEffect<AffineTransform2DEffect2.Props>
    {
        internal sealed partial class LinearMultisample16xDrawTransform
            : BaseDrawTransform
        {
            internal readonly partial struct ScaleTranslationOnlySoftBorderShader : ID2D1PixelShader
            {
                /// <summary>
                /// Runs once per destination pixel, and no state is shared between invocations.
                /// </summary>
                public Float4 Execute()
                {
                    // Only the X and Y of the scene position are used, which give the output pixel
                    // being written.
                    Float2 scenePos = D2D.GetScenePosition().XY;
                    // Maps the output pixel back into input coordinates using the inverse scale
                    // and offset stored in the transform constants.
                    Float2 samplePos = this.transformConstants.TransformSceneToSamplePosition(scenePos);

                    // Each of the sixteen positions is the centre sample position moved by its own
                    // offset from the multisample constants.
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

                    // The unshifted centre is also read and passed first, apart from the sixteen
                    // offset samples. Every read goes through the border constants, so positions
                    // outside the input follow that border's rule.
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

                    // The multisample constants merge all seventeen colours, so any weighting
                    // between the centre and the offset samples is decided there, not in this
                    // method.
                    return this.multisample16xConstants.CombineSamples(linearSample, sample1, sample2, sample3, sample4, sample5,
                        sample6, sample7, sample8, sample9, sample10, sample11, sample12, sample13, sample14, sample15, sample16);
                }

                /// <summary>
                /// Exposes a native stdcall entry point so Direct2D can create this shader's effect
                /// through a plain function pointer.
                /// </summary>
                [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
                internal static int CreateEffect(void** effectImpl)
                {
                    // Writes the new effect object through effectImpl and returns the HRESULT from
                    // creating it.
                    return D2D1PixelShaderEffect.CreateEffectUnsafe<ScaleTranslationOnlySoftBorderShader>(effectImpl);
                }
            }

            [D2DInputCount(1)]
            [D2DInputComplex(0)]
            [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
            [D2DRequiresScenePosition]
            [D2DGeneratedPixelShaderDescriptor]
            internal readonly partial struct ScaleTranslationOnlyHardBorderShader : ID2D1PixelShader
            {
                /// <summary>
                /// These readonly fields are the shader's constant data, and each is set once in
                /// the constructor.
                /// </summary>
                private readonly HardBorderNoRotationConstants borderConstants;
                private readonly ScaleTranslationOnlyConstants transformConstants;
                private readonly Multisample16xConstants multisample16xConstants;

                /// <summary>
                /// Callers pass the inverse transform, not the forward one, because each output
                /// pixel is mapped back to an input position.
                /// </summary>
                public ScaleTranslationOnlyHardBorderShader(
                    RectInt32 inputRect,
                    Vector2Double invScale,
                    Vector2Double invOffset)
                {
                    // The hard-border constants take only the input rectangle, which bounds where
                    // samples may come from.
                    this.borderConstants = new(inputRect);
                    this.transformConstants = new(invScale, invOffset);
                    // The sample offsets are computed from the inverse scale alone, and the
                    // inverse offset plays no part in them.
                    this.multisample16xConstants = new(GetMsaa16xOffsets(invScale));
                }
            }
        }
    }
}
