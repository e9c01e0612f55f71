/*
 * Holds the pixel shaders for a 4x multisample draw transform used by an affine transform effect.
 * The scale-only soft-border shader takes its scene position and maps it into input space through
 * the inverse scale. It then derives four offset sample positions, reads each through the
 * soft-border constants and combines the four results. Each shader exposes an unmanaged stdcall
 * factory that Direct2D can call to create an effect instance of that shader type.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Rendering;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#nullable enable

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class AffineTransform2DEffect2
    {
        internal sealed partial class Multisample4xDrawTransform
            : BaseDrawTransform
        {
            #region DrawTransform Shaders

            internal readonly partial struct TranslationOnlyHardBorderShader
                : ID2D1PixelShader
            {
                /// <summary>
                /// Native callers can invoke this method through the stdcall convention, so its
                /// address can serve as an effect factory. It returns the int status from
                /// CreateEffectUnsafe.
                /// </summary>
                [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
                internal static unsafe int CreateTranslationOnlyHardBorderEffect(void** effectImpl)
                {
                    return D2D1PixelShaderEffect.CreateEffectUnsafe<TranslationOnlyHardBorderShader>(effectImpl);
                }
            }

            [D2DInputCount(1)]
            [D2DInputComplex(0)]
            [D2DGeneratedPixelShaderDescriptor]
            [D2DRequiresScenePosition]
            internal readonly partial struct ScaleOnlySoftBorderShader
                : ID2D1PixelShader
            {
                /// <summary>
                /// These three constant groups are the shader's constant data. Because the struct
                /// is readonly, they are set only in the constructor.
                /// </summary>
                private readonly BaseDrawTransform.SoftBorderConstants borderConstants;
                private readonly BaseDrawTransform.ScaleOnlyConstants transformConstants;
                private readonly BaseDrawTransform.Multisample4xConstants multisample4xConstants;

                public ScaleOnlySoftBorderShader(
                    RectInt32 inputRect,
                    Vector2Double invScale)
                {
                    this.borderConstants = new SoftBorderConstants(inputRect);
                    this.transformConstants = new ScaleOnlyConstants(invScale);
                    // The unit offset is scaled by invScale so the sample offsets are in
                    // input-space units. For example, with invScale (2, 2), each offset component
                    // doubles.
                    this.multisample4xConstants = new Multisample4xConstants(
                        (Vector2Double)BaseDrawTransform.Msaa4xUnitOffset * invScale);
                }

                public float4 Execute()
                {
                    float2 scenePos = D2D.GetScenePosition().XY;
                    // The scene position is mapped to input coordinates first, so the four offsets
                    // that follow are applied in input space.
                    float2 samplePos = transformConstants.TransformSceneToSamplePosition(scenePos);

                    float2 samplePos1 = multisample4xConstants.GetSamplePos1(samplePos);
                    float2 samplePos2 = multisample4xConstants.GetSamplePos2(samplePos);
                    float2 samplePos3 = multisample4xConstants.GetSamplePos3(samplePos);
                    float2 samplePos4 = multisample4xConstants.GetSamplePos4(samplePos);

                    // Samples are read through the border constants, which are built from the
                    // input rectangle, rather than directly from the input.
                    float4 sample1 = borderConstants.GetSample(samplePos1);
                    float4 sample2 = borderConstants.GetSample(samplePos2);
                    float4 sample3 = borderConstants.GetSample(samplePos3);
                    float4 sample4 = borderConstants.GetSample(samplePos4);

                    return multisample4xConstants.CombineSamples(sample1, sample2, sample3, sample4);
                }

                /// <summary>
                /// This is the same factory pattern as above, for the soft-border scale shader.
                /// </summary>
                [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
                internal static unsafe int CreateScaleOnlySoftBorderEffect(void** effectImpl)
                {
                    return D2D1PixelShaderEffect.CreateEffectUnsafe<ScaleOnlySoftBorderShader>(effectImpl);
                }
            }

            #endregion
        }
    }
}
