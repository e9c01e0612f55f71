/*
 * Two Direct2D pixel shaders resample one input through an affine matrix with 4x multisampling.
 * For each pixel, the matrix constants map the scene position to a position in the input. The
 * multisample constants derive four more positions from it, the border constants read the input at
 * all five, and the multisample constants merge the five reads into the output color. The two
 * shaders differ only in their border constants type, soft or hard.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class AffineTransform2DEffect2 : CustomEffect<AffineTransform2DEffect2.Props>
{
    internal sealed partial class LinearMultisample4xDrawTransform : BaseDrawTransform

    {
#pragma warning disable IDE0044 // Add readonly modifier

        [D2DInputComplex(0)]
        [D2DInputCount(1)]
        [D2DGeneratedPixelShaderDescriptor]
        [D2DRequiresScenePosition]
        internal readonly partial struct MatrixSoftBorderShader(
            SoftBorderConstants borderConstants,
            MatrixConstants transformConstants,
            Multisample4xConstants multisample4xConstants)
            : ID2D1PixelShader
        {
            public Float4 Execute()
            {
                // Reading the scene position depends on the D2DRequiresScenePosition attribute,
                // and input 0 is marked complex so it can be read at computed positions rather
                // than only at the pixel's own.
                var scenePos = D2D.GetScenePosition().XY;
                var samplePos = transformConstants.TransformSceneToSamplePosition(scenePos);
                var samplePos1 = multisample4xConstants.GetSamplePos1(samplePos);
                var samplePos2 = multisample4xConstants.GetSamplePos2(samplePos);
                var samplePos3 = multisample4xConstants.GetSamplePos3(samplePos);
                var samplePos4 = multisample4xConstants.GetSamplePos4(samplePos);
                // The transformed position itself is also sampled, so CombineSamples gets five
                // values: this read first, then the four multisample reads in order.
                var linearSample = borderConstants.GetSample(samplePos);
                var sample1 = borderConstants.GetSample(samplePos1);
                var sample2 = borderConstants.GetSample(samplePos2);
                var sample3 = borderConstants.GetSample(samplePos3);
                var sample4 = borderConstants.GetSample(samplePos4);
                return multisample4xConstants.CombineSamples(linearSample, sample1, sample2, sample3, sample4);
            }

            /// <summary>
            /// UnmanagedCallersOnly with stdcall means this is reached only through a native
            /// function pointer, as the effect factory, and not from managed code.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                // ComputeSharp creates the effect for this shader type into effectImpl, and the
                // returned int carries success or failure back to the native caller.
                return D2D1PixelShaderEffect.CreateEffectUnsafe<MatrixSoftBorderShader>(effectImpl);
            }
        }

        [D2DInputComplex(0)]
        [D2DInputCount(1)]
        [D2DGeneratedPixelShaderDescriptor]
        [D2DRequiresScenePosition]
        internal readonly partial struct MatrixHardBorderShader(
            HardBorderConstants borderConstants,
            MatrixConstants transformConstants,
            Multisample4xConstants multisample4xConstants)
            : ID2D1PixelShader
        {
            public Float4 Execute()
            {
                // This is the same sequence as the soft-border shader, with HardBorderConstants
                // doing the reads, so changes to the steps should be made in both.
                var scenePos = D2D.GetScenePosition().XY;
                var samplePos = transformConstants.TransformSceneToSamplePosition(scenePos);
                var samplePos1 = multisample4xConstants.GetSamplePos1(samplePos);
                var samplePos2 = multisample4xConstants.GetSamplePos2(samplePos);
                var samplePos3 = multisample4xConstants.GetSamplePos3(samplePos);
                var samplePos4 = multisample4xConstants.GetSamplePos4(samplePos);
                var linearSample = borderConstants.GetSample(samplePos);
                var sample1 = borderConstants.GetSample(samplePos1);
                var sample2 = borderConstants.GetSample(samplePos2);
                var sample3 = borderConstants.GetSample(samplePos3);
                var sample4 = borderConstants.GetSample(samplePos4);
                return multisample4xConstants.CombineSamples(linearSample, sample1, sample2, sample3, sample4);
            }
        }
#pragma warning restore IDE0044 // Add readonly modifier
    }
}
