/*
 * Defines Direct2D pixel shaders for a scale-only transform that read one complex input at the
 * scene position. The hard-border shader maps each output pixel to a scaled-up sample position and
 * derives four offset positions around it. Each position goes through the linear-down constants
 * and then the border constants, and the five samples are merged into one color. The constant
 * structs are filled once in the constructor and read for every pixel. The soft-border shader here
 * only exposes a native entry point that creates its effect.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed unsafe partial class AffineTransform2DEffect2 : CustomEffect<AffineTransform2DEffect2.Props>
{
    internal sealed partial class NearestNeighborUpLinearMultisample4xDownDrawTransform
        : BaseDrawTransform
    {
        internal readonly partial struct MixedScaleOnlySoftBorderShader : ID2D1PixelShader
        {
            /// <summary>
            /// Stdcall and UnmanagedCallersOnly let native code call this method through a raw
            /// function pointer; the created effect is written through effectImpl and an int status
            /// is returned.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static int CreateEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<MixedScaleOnlySoftBorderShader>(effectImpl);
            }
        }

        [D2DInputCount(1)]
        [D2DInputComplex(index: 0)]
        [D2DGeneratedPixelShaderDescriptor]
        [D2DRequiresScenePosition]
        internal readonly partial struct MixedScaleOnlyHardBorderShader : ID2D1PixelShader
        {
            /// <summary>
            /// These readonly fields form the shader's constant data, so they are set only in the
            /// constructor.
            /// </summary>
            private readonly HardBorderNoRotationConstants borderConstants;
            private readonly ScaleOnlyConstants transformConstants;
            private readonly NearestNeighborUpLinearDownConstants linearDownConstants;
            private readonly Multisample4xConstants multisample4xConstants;

            public MixedScaleOnlyHardBorderShader(
                RectInt32 inputRect,
                Vector2Double scaledUpInvScale,
                Vector2Double scaleUp)
            {
                this.borderConstants = new(inputRect);
                this.transformConstants = new(scaledUpInvScale);
                this.linearDownConstants = new(scaleUp);
                // The unit offset is scaled by the same scaledUpInvScale given to the transform
                // constants, so the four offsets are in the space of the centre position.
                this.multisample4xConstants = new(Msaa4xUnitOffset * scaledUpInvScale);
            }

            /// <summary>
            /// Samples in two stages: the scaled-up position is converted to a linear sample
            /// position, then read through the border constants.
            /// </summary>
            private Float4 GetSample(Float2 scaledUpPos)
            {
                var linearPos = this.linearDownConstants.GetLinearSamplePos(scaledUpPos);
                var output = this.borderConstants.GetSample(linearPos);
                return output;
            }

            public Float4 Execute()
            {
                // This depends on D2DRequiresScenePosition; only the XY components are used.
                var scenePos = D2D.GetScenePosition().XY;

                var scaledUpPos = this.transformConstants.TransformSceneToSamplePosition(scenePos);
                var scaledUpPos1 = this.multisample4xConstants.GetSamplePos1(scaledUpPos);
                var scaledUpPos2 = this.multisample4xConstants.GetSamplePos2(scaledUpPos);
                var scaledUpPos3 = this.multisample4xConstants.GetSamplePos3(scaledUpPos);
                var scaledUpPos4 = this.multisample4xConstants.GetSamplePos4(scaledUpPos);

                // Five reads per pixel, the centre plus four offsets; CombineSamples decides how
                // they are weighted.
                var linearSample = GetSample(scaledUpPos);
                var sample1 = GetSample(scaledUpPos1);
                var sample2 = GetSample(scaledUpPos2);
                var sample3 = GetSample(scaledUpPos3);
                var sample4 = GetSample(scaledUpPos4);
                var output = this.multisample4xConstants.CombineSamples(linearSample, sample1, sample2, sample3, sample4);
                return output;
            }
        }
    }
}
