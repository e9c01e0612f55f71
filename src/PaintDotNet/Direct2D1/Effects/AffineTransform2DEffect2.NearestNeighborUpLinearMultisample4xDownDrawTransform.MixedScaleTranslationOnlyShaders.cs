/*
 * Pixel shaders that resample one input under a scale-and-translation transform. For each output
 * pixel, Execute maps the scene position into upscaled input space and derives four nearby
 * positions. Each of the five positions becomes a linear-sampling position and is read through the
 * hard-border constants, and the five reads are blended into one color. The soft-border shader
 * shows only its native effect factory.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class AffineTransform2DEffect2
{
    internal sealed partial class NearestNeighborUpLinearMultisample4xDownDrawTransform
        : BaseDrawTransform
    {
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DGeneratedPixelShaderDescriptor]
        [D2DRequiresScenePosition]
        internal readonly partial struct MixedScaleTranslationOnlyHardBorderShader
            : ID2D1PixelShader
        {
            /// <summary>
            /// Each of these constant blocks serves one stage: border handling, mapping from scene
            /// to upscaled space, mapping from upscaled to linear position, and the multisample
            /// pattern.
            /// </summary>
            private readonly HardBorderNoRotationConstants borderConstants;
            private readonly ScaleTranslationOnlyConstants transformConstants;
            private readonly NearestNeighborUpLinearDownConstants linearDownConstants;
            private readonly Multisample4xConstants multisample4xConstants;

            public MixedScaleTranslationOnlyHardBorderShader(
                RectInt32 inputRect, // upscaled output
                Vector2Double scaledUpInvScale,         // combined scale/transform scene -> input -> upscaled
                Vector2Double scaledUpInvOffset,        // combined scale/transform scene -> input -> upscaled
                Vector2Double scaleUp                   // just upscale
                )
            {
                this.borderConstants = new(inputRect);
                this.transformConstants = new(scaledUpInvScale, scaledUpInvOffset);
                this.linearDownConstants = new(scaleUp);
                // The unit multisample offset is multiplied by the inverse scale, so the four taps
                // are spaced in upscaled sample units rather than in scene pixels.
                this.multisample4xConstants = new(Msaa4xUnitOffset * scaledUpInvScale);
            }

            private Float4 GetSample(Float2 scaledUpPos)
            {
                // Every tap goes through the linear-down mapping before the border read, so all
                // five samples get the same border handling against inputRect.
                var linearSamplePos = this.linearDownConstants.GetLinearSamplePos(scaledUpPos);
                return borderConstants.GetSample(linearSamplePos);
            }

            public Float4 Execute()
            {
                // D2DRequiresScenePosition is what makes the scene position readable here, and
                // D2DInputComplex allows the input to be sampled at these computed positions.
                Float2 pos = D2D.GetScenePosition().XY;
                Float2 scaledUpPos = this.transformConstants.TransformSceneToSamplePosition(pos);

                Float2 scaledUpPos1 = this.multisample4xConstants.GetSamplePos1(scaledUpPos);
                Float2 scaledUpPos2 = this.multisample4xConstants.GetSamplePos2(scaledUpPos);
                Float2 scaledUpPos3 = this.multisample4xConstants.GetSamplePos3(scaledUpPos);
                Float2 scaledUpPos4 = this.multisample4xConstants.GetSamplePos4(scaledUpPos);

                // The center sample is passed along with the four taps, so CombineSamples receives
                // five reads.
                Float4 linearSample = this.GetSample(scaledUpPos);
                Float4 sample1 = this.GetSample(scaledUpPos1);
                Float4 sample2 = this.GetSample(scaledUpPos2);
                Float4 sample3 = this.GetSample(scaledUpPos3);
                Float4 sample4 = this.GetSample(scaledUpPos4);

                return this.multisample4xConstants.CombineSamples(linearSample, sample1, sample2, sample3, sample4);
            }
        }

        internal readonly partial struct MixedScaleTranslationOnlySoftBorderShader
            : ID2D1PixelShader
        {
            /// <summary>
            /// The stdcall convention and UnmanagedCallersOnly let native Direct2D call this method
            /// directly as the effect factory for this shader type.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<MixedScaleTranslationOnlySoftBorderShader>(effectImpl);
            }
        }
    }
}
