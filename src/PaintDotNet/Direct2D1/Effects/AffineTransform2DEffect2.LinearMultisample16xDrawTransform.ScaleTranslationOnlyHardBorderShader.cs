/*
 * A Direct2D pixel shader that, for each output pixel, maps its scene position into source sample
 * space with a scale-and-translation transform and reads one centre sample plus sixteen offset
 * samples through border-handling constants. It then blends all seventeen into one colour. A
 * static entry point lets native code create the effect instance, and a second shader struct
 * declares soft-border, matrix-transform and 16x multisample constants.
 */
using PaintDotNet.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Descriptors;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class AffineTransform2DEffect2
    : CustomEffect<AffineTransform2DEffect2.Props>
{
    internal sealed partial class LinearMultisample16xDrawTransform
        : BaseDrawTransform
    {
        internal readonly partial struct ScaleTranslationOnlyHardBorderShader
            : ID2D1PixelShader
        {
            /// <summary>
            /// Runs once per output pixel. It makes one transform call, sixteen position
            /// derivations, seventeen border-aware reads and one combine, with no branching in
            /// between.
            /// </summary>
            public Float4 Execute()
            {
                // Only the x and y of the scene position are kept; the transform and sample
                // helpers work on 2D positions.
                var scenePos = D2D.GetScenePosition().XY;
                var samplePos = transformConstants.TransformSceneToSamplePosition(scenePos);
                // All sixteen offsets are derived from the same transformed centre position rather
                // than from each other, so they can be computed in any order.
                var samplePos1 = multisample16xConstants.GetSamplePos1(samplePos);
                var samplePos2 = multisample16xConstants.GetSamplePos2(samplePos);
                var samplePos3 = multisample16xConstants.GetSamplePos3(samplePos);
                var samplePos4 = multisample16xConstants.GetSamplePos4(samplePos);
                var samplePos5 = multisample16xConstants.GetSamplePos5(samplePos);
                var samplePos6 = multisample16xConstants.GetSamplePos6(samplePos);
                var samplePos7 = multisample16xConstants.GetSamplePos7(samplePos);
                var samplePos8 = multisample16xConstants.GetSamplePos8(samplePos);
                var samplePos9 = multisample16xConstants.GetSamplePos9(samplePos);
                var samplePos10 = multisample16xConstants.GetSamplePos10(samplePos);
                var samplePos11 = multisample16xConstants.GetSamplePos11(samplePos);
                var samplePos12 = multisample16xConstants.GetSamplePos12(samplePos);
                var samplePos13 = multisample16xConstants.GetSamplePos13(samplePos);
                var samplePos14 = multisample16xConstants.GetSamplePos14(samplePos);
                var samplePos15 = multisample16xConstants.GetSamplePos15(samplePos);
                var samplePos16 = multisample16xConstants.GetSamplePos16(samplePos);

                // The centre sample is read at the unoffset position. Every read goes through the
                // same border helper, so pixels that fall outside the source are treated alike for
                // all seventeen samples.
                var linearSample = borderConstants.GetSample(samplePos);
                var sample1 = borderConstants.GetSample(samplePos1);
                var sample2 = borderConstants.GetSample(samplePos2);
                var sample3 = borderConstants.GetSample(samplePos3);
                var sample4 = borderConstants.GetSample(samplePos4);
                var sample5 = borderConstants.GetSample(samplePos5);
                var sample6 = borderConstants.GetSample(samplePos6);
                var sample7 = borderConstants.GetSample(samplePos7);
                var sample8 = borderConstants.GetSample(samplePos8);
                var sample9 = borderConstants.GetSample(samplePos9);
                var sample10 = borderConstants.GetSample(samplePos10);
                var sample11 = borderConstants.GetSample(samplePos11);
                var sample12 = borderConstants.GetSample(samplePos12);
                var sample13 = borderConstants.GetSample(samplePos13);
                var sample14 = borderConstants.GetSample(samplePos14);
                var sample15 = borderConstants.GetSample(samplePos15);
                var sample16 = borderConstants.GetSample(samplePos16);

                // The argument order must match the helper's parameter order: the centre sample
                // first, then samples 1 to 16 in the order their positions were generated.
                return multisample16xConstants.CombineSamples(
                    linearSample,
                    sample1,
                    sample2,
                    sample3,
                    sample4,
                    sample5,
                    sample6,
                    sample7,
                    sample8,
                    sample9,
                    sample10,
                    sample11,
                    sample12,
                    sample13,
                    sample14,
                    sample15,
                    sample16);
            }

            /// <summary>
            /// Marked for native callers with the stdcall convention, so it can be handed out as a
            /// function pointer and not called directly from managed code.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                // The created effect is written through effectImpl, and the returned int is passed
                // back to the native caller unchanged.
                return D2D1PixelShaderEffect.CreateEffectUnsafe<ScaleTranslationOnlyHardBorderShader>(effectImpl);
            }
        }

        [D2DInputCount(1)]
        [D2DInputComplex(0)]
        [D2DGeneratedPixelShaderDescriptor]
        [D2DRequiresScenePosition]
        internal readonly partial struct MatrixSoftBorderShader
            : ID2D1PixelShader
        {
            /// <summary>
            /// In ComputeSharp D2D1 shaders, instance fields form the constant buffer, so their
            /// declaration order fixes the buffer layout.
            /// </summary>
            private readonly SoftBorderConstants borderConstants;
            private readonly MatrixConstants transformConstants;
            private readonly Multisample16xConstants multisample16xConstants;
        }
    }
}
