/*
 * Defines two Direct2D pixel shaders that run on the GPU. The soft-border struct exposes a
 * native-callable entry point that creates its effect. The hard-border struct computes each output
 * pixel in four steps: it maps the pixel's scene position into input space, derives four nearby
 * sample positions, reads the input at each one, and merges the four reads into the result.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Rendering;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class AffineTransform2DEffect2
        : CustomEffect<AffineTransform2DEffect2.Props>
    {
        internal sealed partial class Multisample4xDrawTransform
            : BaseDrawTransform
        {
            internal readonly partial struct TranslationOnlySoftBorderShader
                : ID2D1PixelShader
            {
                /// <summary>
                /// The stdcall, unmanaged-callable attribute lets native code invoke this method
                /// through a function pointer. The status from CreateEffectUnsafe is returned
                /// unchanged.
                /// </summary>
                [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
                internal static unsafe int CreateEffect(void** effectImpl)
                {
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
                private readonly HardBorderNoRotationConstants borderConstants;
                private readonly TranslationOnlyConstants transformConstants;
                private readonly Multisample4xConstants multisample4xConstants;

                /// <summary>
                /// The three readonly fields are set only here, so every pixel is computed with the
                /// same constants.
                /// </summary>
                public TranslationOnlyHardBorderShader(RectInt32 inputRect, Vector2Double invOffset)
                {
                    this.borderConstants = new(inputRect);
                    this.transformConstants = new(invOffset);
                    this.multisample4xConstants = new(Msaa4xUnitOffset);
                }

                public Float4 Execute() // main
                {
                    Float2 scenePos = D2D.GetScenePosition().XY;
                    // The sample position must be in input space before the four sub-sample
                    // positions are derived from it.
                    Float2 samplePos = this.transformConstants.TransformSceneToSamplePosition(scenePos);

                    Float2 samplePos1 = this.multisample4xConstants.GetSamplePos1(samplePos);
                    Float2 samplePos2 = this.multisample4xConstants.GetSamplePos2(samplePos);
                    Float2 samplePos3 = this.multisample4xConstants.GetSamplePos3(samplePos);
                    Float2 samplePos4 = this.multisample4xConstants.GetSamplePos4(samplePos);

                    Float4 sample1 = this.borderConstants.GetSample(samplePos1);
                    Float4 sample2 = this.borderConstants.GetSample(samplePos2);
                    Float4 sample3 = this.borderConstants.GetSample(samplePos3);
                    Float4 sample4 = this.borderConstants.GetSample(samplePos4);

                    return multisample4xConstants.CombineSamples(sample1, sample2, sample3, sample4);
                }
            }
        }
    }
}
