/*
 * Defines a Direct2D pixel shader that maps each output pixel's scene position through a matrix
 * into input coordinates. It derives four sub-sample positions from that point, reads the input at
 * each through the soft-border helper, and merges the four reads into one color. Each shader
 * struct has a static factory that native code calls to create it as a Direct2D effect.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Direct2D1.Tools;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class AffineTransform2DEffect2 : CustomEffect<AffineTransform2DEffect2.Props>
{
    internal sealed partial class Multisample4xDrawTransform : BaseDrawTransform
    {
        [AutoConstructor]
        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DRequiresScenePosition]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct MatrixSoftBorderShader
            : ID2D1PixelShader
        {
            /// <summary>
            /// Each of the four input reads in Execute goes through this helper's GetSample.
            /// </summary>
            private readonly BaseDrawTransform.SoftBorderConstants borderConstants;
            private readonly BaseDrawTransform.MatrixConstants transformConstants;
            /// <summary>
            /// Supplies the four sub-sample position functions and CombineSamples, which merges the
            /// four reads.
            /// </summary>
            private readonly BaseDrawTransform.Multisample4xConstants multisample4xConstants;

            public Float4 Execute()
            {
                Float2 scenePos = D2D.GetScenePosition().XY;
                // Transforms first, so all four sub-sample positions come from the mapped point
                // rather than the raw scene position.
                Float2 samplePos = transformConstants.TransformSceneToSamplePosition(scenePos);
                Float2 samplePos1 = multisample4xConstants.GetSamplePos1(samplePos);
                Float2 samplePos2 = multisample4xConstants.GetSamplePos2(samplePos);
                Float2 samplePos3 = multisample4xConstants.GetSamplePos3(samplePos);
                Float2 samplePos4 = multisample4xConstants.GetSamplePos4(samplePos);
                Float4 sample1 = borderConstants.GetSample(samplePos1);
                Float4 sample2 = borderConstants.GetSample(samplePos2);
                Float4 sample3 = borderConstants.GetSample(samplePos3);
                Float4 sample4 = borderConstants.GetSample(samplePos4);
                return multisample4xConstants.CombineSamples(sample1, sample2, sample3, sample4);
            }

            /// <summary>
            /// UnmanagedCallersOnly with stdcall lets the method's address be handed to native code
            /// as the effect factory; managed code cannot call it directly.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateMatrixSoftBorderEffect(void** effectImpl)
            {
                // Creates the effect for this shader type, writes it through effectImpl and
                // returns the HRESULT.
                return D2D1PixelShaderEffect.CreateEffectUnsafe<MatrixSoftBorderShader>(effectImpl);
            }
        }

        internal readonly partial struct ScaleTranslationOnlyHardBorderShader
            : ID2D1PixelShader
        {
            /// <summary>
            /// Same native factory pattern, for the scale-and-translation shader.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateScaleTranslationEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<ScaleTranslationOnlyHardBorderShader>(effectImpl);
            }
        }
    }
}
