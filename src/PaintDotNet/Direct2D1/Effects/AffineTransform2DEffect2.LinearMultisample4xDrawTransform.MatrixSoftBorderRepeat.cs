/*
 * Declares two nested Direct2D pixel shaders: one exposes a native stdcall factory that hands
 * effect creation to ComputeSharp, and the other maps each output pixel's scene position into
 * source space, samples the single input there and at four derived positions, and merges the five
 * samples. Its three constant fields are read-only, so each Execute result depends only on the
 * scene position and those constants.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class AffineTransform2DEffect2
    {
        internal sealed partial class LinearMultisample4xDrawTransform
            : BaseDrawTransform
        {
            internal readonly partial struct ScaleTranslationOnlyHardBorderShader : ID2D1PixelShader
            {
                /// <summary>
                /// The attribute lets native Direct2D code call this as a plain function pointer,
                /// so it must stay static and take only unmanaged parameter types.
                /// </summary>
                [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
                internal static unsafe int CreateEffect(void** effectImpl)
                {
                    // Returns ComputeSharp's status code unchanged to the native caller.
                    return D2D1PixelShaderEffect.CreateEffectUnsafe<ScaleTranslationOnlyHardBorderShader>(effectImpl);
                }
            }

            [D2DInputCount(1)]
            [D2DInputComplex(0)]
            [D2DGeneratedPixelShaderDescriptor]
            [D2DRequiresScenePosition]
            internal readonly partial struct MatrixSoftBorderShader : ID2D1PixelShader
            {
                private readonly SoftBorderConstants borderConstants;
                private readonly MatrixConstants transformConstants;
                private readonly Multisample4xConstants multisample4xConstants;

                public Float4 Execute()
                {
                    Float2 scenePos = D2D.GetScenePosition().XY;
                    // All five sample positions derive from this one, so the transform constants
                    // decide where every read lands.
                    Float2 samplePos = this.transformConstants.TransformSceneToSamplePosition(scenePos);
                    Float2 samplePos1 = this.multisample4xConstants.GetSamplePos1(samplePos);
                    Float2 samplePos2 = this.multisample4xConstants.GetSamplePos2(samplePos);
                    Float2 samplePos3 = this.multisample4xConstants.GetSamplePos3(samplePos);
                    Float2 samplePos4 = this.multisample4xConstants.GetSamplePos4(samplePos);
                    Float4 linearSample = this.borderConstants.GetSample(samplePos);
                    Float4 sample1 = this.borderConstants.GetSample(samplePos1);
                    Float4 sample2 = this.borderConstants.GetSample(samplePos2);
                    Float4 sample3 = this.borderConstants.GetSample(samplePos3);
                    Float4 sample4 = this.borderConstants.GetSample(samplePos4);
                    Float4 finalSample = this.multisample4xConstants.CombineSamples(linearSample, sample1, sample2, sample3, sample4);
                    return finalSample;
                }
            }
        }
    }
}
