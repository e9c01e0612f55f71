/*
 * Defines Direct2D pixel shaders that draw a scale-and-translation-only transform using four
 * samples per output pixel. The hard-border shader builds its border, transform and multisample
 * constants once from the input rectangle and the inverse scale and offset. Execute then maps each
 * output scene position back into input space, derives four sample points around it, reads each
 * through the border constants and combines the results into one pixel. The soft-border shader
 * exposes a native factory entry point that Direct2D calls to create its effect.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class AffineTransform2DEffect2
    : CustomEffect<AffineTransform2DEffect2.Props>
{
    internal sealed partial class Multisample4xDrawTransform
    : BaseDrawTransform
    {
        internal readonly partial struct ScaleTranslationOnlySoftBorderShader : ID2D1PixelShader
        {
            /// <summary>
            /// Uses the stdcall convention so native Direct2D can call this as an effect factory;
            /// the effect is written through effectImpl and the int status is passed back
            /// unchanged.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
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
            /// Shader fields make up its constant buffer, so they are set once on the CPU side and
            /// read for every pixel.
            /// </summary>
            private readonly HardBorderNoRotationConstants borderConstants;
            private readonly ScaleTranslationOnlyConstants transformConstants;
            private readonly Multisample4xConstants multisample4xConstants;

            public ScaleTranslationOnlyHardBorderShader(RectInt32 inputRect, Vector2Double invScale, Vector2Double invOffset)
            {
                this.borderConstants = new HardBorderNoRotationConstants(inputRect);
                this.transformConstants = new ScaleTranslationOnlyConstants(invScale, invOffset);
                // The unit sub-pixel offset is in output space, and multiplying it by invScale
                // carries it into input space; with invScale 0.5 (a 2x upscale), the taps sit half
                // as far apart in the input.
                Vector2Double multisample4xOffset = (Vector2Double)Msaa4xUnitOffset * invScale;
                this.multisample4xConstants = new Multisample4xConstants(multisample4xOffset);
            }

            public Float4 Execute()
            {
                // Only available because of D2DRequiresScenePosition; Z and W are dropped.
                Float2 scenePos = D2D.GetScenePosition().XY;

                Float2 transformedSamplePos
                    = transformConstants.TransformSceneToSamplePosition(scenePos);

                Float2 samplePos1 = multisample4xConstants.GetSamplePos1(transformedSamplePos);
                Float2 samplePos2 = multisample4xConstants.GetSamplePos2(transformedSamplePos);
                Float2 samplePos3 = multisample4xConstants.GetSamplePos3(transformedSamplePos);
                Float2 samplePos4 = multisample4xConstants.GetSamplePos4(transformedSamplePos);

                // The input is complex and point-filtered, so each tap reads its own location
                // instead of relying on hardware interpolation.
                Float4 sample1 = this.borderConstants.GetSample(samplePos1);
                Float4 sample2 = this.borderConstants.GetSample(samplePos2);
                Float4 sample3 = this.borderConstants.GetSample(samplePos3);
                Float4 sample4 = this.borderConstants.GetSample(samplePos4);

                return multisample4xConstants.CombineSamples(sample1, sample2, sample3, sample4);
            }
        }
    }
}
