/*
 * Two Direct2D pixel shaders that resample one complex input under an affine transform. Each maps
 * the output pixel's scene position back to a sample position, then reads five samples from it:
 * the centre plus four offset positions taken from the multisample constants. Each sample position
 * is first passed through the linear-down constants and then read through the border constants.
 * The five results are then combined into the output colour. The first shader uses
 * scale-and-translation constants with a hard border, and the second uses a full matrix with a
 * soft border.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Numerics;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using DotNetMatrix3x2 = System.Numerics.Matrix3x2;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class AffineTransform2DEffect2
{
    internal sealed partial class NearestNeighborUpLinearMultisample4xDownDrawTransform
    {
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DGeneratedPixelShaderDescriptor]
        [D2DRequiresScenePosition]
        internal readonly partial struct MixedScaleTranslationOnlyHardBorderShader(
            HardBorderNoRotationConstants borderConstants,
            ScaleTranslationOnlyConstants transformConstants,
            NearestNeighborUpLinearDownConstants linearDownConstants,
            Multisample4xConstants multisample4xConstants)
            : ID2D1PixelShader
        {
            /// <summary>
            /// The position is converted by the linear-down constants before the border constants
            /// read the input, so every sample in Execute goes through the same two steps.
            /// </summary>
            private Float4 GetSample(Float2 scaledUpPos)
            {
                return borderConstants.GetSample(linearDownConstants.GetLinearSamplePos(scaledUpPos));
            }

            public Float4 Execute()
            {
                // The scene position is available here because the struct carries
                // D2DRequiresScenePosition.
                Float2 scenePos = D2D.GetScenePosition().XY;
                Float2 scaledUpPos = transformConstants.TransformSceneToSamplePosition(scenePos);

                // All four offset positions come from the same transformed centre, so the five
                // samples stay within one output pixel's footprint.
                Float2 scaledUpPos1 = multisample4xConstants.GetSamplePos1(scaledUpPos);
                Float2 scaledUpPos2 = multisample4xConstants.GetSamplePos2(scaledUpPos);
                Float2 scaledUpPos3 = multisample4xConstants.GetSamplePos3(scaledUpPos);
                Float2 scaledUpPos4 = multisample4xConstants.GetSamplePos4(scaledUpPos);

                // The centre sample is read as well as the four offset samples, and it is passed
                // first to CombineSamples, so five samples are combined.
                Float4 linearSample = this.GetSample(scaledUpPos);
                Float4 sample1 = this.GetSample(scaledUpPos1);
                Float4 sample2 = this.GetSample(scaledUpPos2);
                Float4 sample3 = this.GetSample(scaledUpPos3);
                Float4 sample4 = this.GetSample(scaledUpPos4);
                
                return multisample4xConstants.CombineSamples(linearSample, sample1, sample2, sample3, sample4);
            }

            /// <summary>
            /// UnmanagedCallersOnly with stdcall lets native Direct2D call this method through a
            /// function pointer to create the effect. It returns the int result of
            /// CreateEffectUnsafe, and the created effect is written through effectImpl.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<MixedScaleTranslationOnlyHardBorderShader>(effectImpl);
            }
        }

        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DGeneratedPixelShaderDescriptor]
        [D2DRequiresScenePosition]
        internal readonly partial struct MatrixSoftBorderShader(
            SoftBorderConstants borderConstants,
            MatrixConstants transformConstants,
            NearestNeighborUpLinearDownConstants linearDownConstants,
            Multisample4xConstants multisample4xConstants)
            : ID2D1PixelShader
        {
            /// <summary>
            /// This is the same two-step read as the hard-border shader, but it goes through the
            /// soft-border constants.
            /// </summary>
            private Float4 GetSample(Float2 scaledUpPos)
            {
                return borderConstants.GetSample(linearDownConstants.GetLinearSamplePos(scaledUpPos));
            }

            public Float4 Execute()
            {
                Float2 scenePos = D2D.GetScenePosition().XY;
                // A general matrix maps the scene position here, in place of the
                // scale-and-translation form.
                Float2 scaledUpPos = transformConstants.TransformSceneToSamplePosition(scenePos);

                Float2 scaledUpPos1 = multisample4xConstants.GetSamplePos1(scaledUpPos);
                Float2 scaledUpPos2 = multisample4xConstants.GetSamplePos2(scaledUpPos);
                Float2 scaledUpPos3 = multisample4xConstants.GetSamplePos3(scaledUpPos);
                Float2 scaledUpPos4 = multisample4xConstants.GetSamplePos4(scaledUpPos);

                Float4 linearSample = this.GetSample(scaledUpPos);
                Float4 sample1 = this.GetSample(scaledUpPos1);
                Float4 sample2 = this.GetSample(scaledUpPos2);
                Float4 sample3 = this.GetSample(scaledUpPos3);
                Float4 sample4 = this.GetSample(scaledUpPos4);

                return multisample4xConstants.CombineSamples(linearSample, sample1, sample2, sample3, sample4);
            }
        }
    }
}
