/*
 * Defines a Direct2D pixel shader that maps each output pixel's scene position through a matrix to
 * a position in the input. It derives four sample positions from that position and merges the four
 * colors into one. Every read goes through the hard-border constants, so all four samples get the
 * same border handling.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed unsafe partial class AffineTransform2DEffect2
{
    internal sealed partial class Multisample4xDrawTransform : BaseDrawTransform
    {
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DGeneratedPixelShaderDescriptor]
        [D2DRequiresScenePosition]
        [AutoConstructor]
        internal readonly partial struct MatrixHardBorderShader : ID2D1PixelShader
        {
            /// <summary>
            /// With [AutoConstructor], the generated constructor takes these three fields as
            /// parameters, so their order here sets the argument order callers must use.
            /// </summary>
            private readonly HardBorderConstants borderConstants;
            private readonly MatrixConstants transformConstants;
            private readonly Multisample4xConstants multisample4xConstants;

            public float4 Execute()
            {
                var scenePos = D2D.GetScenePosition().XY;
                var samplePos = transformConstants.TransformSceneToSamplePosition(scenePos);

                // All four positions come from the one transformed position; the multisample
                // constants set how they differ, and CombineSamples merges the resulting colors.
                var samplePos1 = multisample4xConstants.GetSamplePos1(samplePos);
                var samplePos2 = multisample4xConstants.GetSamplePos2(samplePos);
                var samplePos3 = multisample4xConstants.GetSamplePos3(samplePos);
                var samplePos4 = multisample4xConstants.GetSamplePos4(samplePos);

                var sample1 = borderConstants.GetSample(samplePos1);
                var sample2 = borderConstants.GetSample(samplePos2);
                var sample3 = borderConstants.GetSample(samplePos3);
                var sample4 = borderConstants.GetSample(samplePos4);

                return multisample4xConstants.CombineSamples(sample1, sample2, sample3, sample4);
            }

            /// <summary>
            /// Callable from native code with stdcall so it can act as the effect factory; it fills
            /// effectImpl and returns the int status from CreateEffectUnsafe.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static int CreateUnmanagedEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<MatrixHardBorderShader>(effectImpl);
            }
        }
    }
}
