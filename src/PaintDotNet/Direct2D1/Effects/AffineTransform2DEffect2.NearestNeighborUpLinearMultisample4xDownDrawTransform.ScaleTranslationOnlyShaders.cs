/*
 * Two Direct2D pixel shaders that draw an input under a scale-and-translation-only transform,
 * combining nearest-neighbor upscaling with a 4x multisampled linear downscale. Each output
 * pixel's scene position is mapped into scaled-up sample space, split into a texel position and a
 * block position, and turned into five sample positions. The five positions are read through a
 * border constants object, and the resulting colors are combined into one. The two shaders run the
 * same pipeline and differ only in which border constants type does the reading.
 */
using System.Runtime.CompilerServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class AffineTransform2DEffect2
        : CustomEffect<AffineTransform2DEffect2.Props>
    {
        internal sealed partial class NearestNeighborUpLinearMultisample4xDownDrawTransform
            : BaseDrawTransform
        {
            internal readonly partial struct ScaleTranslationOnlySoftBorderShader
                : ID2D1PixelShader
            {
                /// <summary>
                /// Runs once per output pixel and returns its final color from five input reads.
                /// </summary>
                public float4 Execute()
                {
                    // The scene position is the output pixel's coordinate, which the transform
                    // constants map back into scaled-up sample space.
                    float2 scenePos = D2D.GetScenePosition().XY;
                    float2 scaledUpPos = this.transformConstants.TransformSceneToSamplePosition(scenePos);
                    float2 texelPos = this.multisample4xConstants.GetTexelPos(scaledUpPos);
                    // The block position is computed from the texel position, so the texel
                    // position has to be found first.
                    float2 blockPos = this.multisample4xConstants.GetBlockPos(scaledUpPos, texelPos);

                    // One linear sample position plus four multisample positions, all derived from
                    // the same texel and block positions.
                    float2 linearSamplePos = this.multisample4xConstants.GetLinearSamplePos(texelPos, blockPos);
                    float2 linearSamplePos1 = this.multisample4xConstants.GetLinearSamplePos1(texelPos, blockPos);
                    float2 linearSamplePos2 = this.multisample4xConstants.GetLinearSamplePos2(texelPos, blockPos);
                    float2 linearSamplePos3 = this.multisample4xConstants.GetLinearSamplePos3(texelPos, blockPos);
                    float2 linearSamplePos4 = this.multisample4xConstants.GetLinearSamplePos4(texelPos, blockPos);

                    // Every read goes through the border constants, so positions outside the input
                    // get that border's treatment instead of a raw texture fetch.
                    float4 linearSample = this.borderConstants.GetSample(linearSamplePos);
                    float4 sample1 = this.borderConstants.GetSample(linearSamplePos1);
                    float4 sample2 = this.borderConstants.GetSample(linearSamplePos2);
                    float4 sample3 = this.borderConstants.GetSample(linearSamplePos3);
                    float4 sample4 = this.borderConstants.GetSample(linearSamplePos4);

                    // The multisample constants merge the linear sample with the four multisample
                    // reads to give the pixel's color.
                    return this.multisample4xConstants.CombineSamples(linearSample, sample1, sample2, sample3, sample4);
                }
            }

            [D2DGeneratedPixelShaderDescriptor]
            [D2DInputCount(1)]
            [D2DInputComplex(0)]
            [D2DRequiresScenePosition]
            internal readonly partial struct ScaleTranslationOnlyHardBorderShader(
                RectInt32 inputRect,
                Vector2Double scaledUpInvScale,
                Vector2Double scaledUpInvOffset,
                Vector2Double scaleUp)
                : ID2D1PixelShader
            {
                /// <summary>
                /// The input rectangle sets the bounds that the border reads are checked against.
                /// </summary>
                private readonly HardBorderNoRotationConstants borderConstants =
                    new(inputRect);
                /// <summary>
                /// The inverse scale and offset map scene positions back into scaled-up sample
                /// space.
                /// </summary>
                private readonly ScaleTranslationOnlyConstants transformConstants =
                    new(scaledUpInvScale, scaledUpInvOffset);
                /// <summary>
                /// The 4x MSAA unit offset is multiplied by the inverse scale, so an offset
                /// measured in output pixels becomes an offset in scaled-up space; with an inverse
                /// scale of (0.5, 0.5), an offset component of 1 becomes 0.5.
                /// </summary>
                private readonly NearestNeighborUpLinearMultisample4xDownConstants multisample4xConstants =
                    new((Vector2Double)BaseDrawTransform.Msaa4xUnitOffset * scaledUpInvScale, scaleUp);

                /// <summary>
                /// Same steps as the soft-border shader; only the border reads differ.
                /// </summary>
                public float4 Execute()
                {
                    float2 scenePos = D2D.GetScenePosition().XY;
                    float2 scaledUpPos = this.transformConstants.TransformSceneToSamplePosition(scenePos);
                    float2 texelPos = this.multisample4xConstants.GetTexelPos(scaledUpPos);
                    float2 blockPos = this.multisample4xConstants.GetBlockPos(scaledUpPos, texelPos);

                    float2 linearSamplePos = this.multisample4xConstants.GetLinearSamplePos(texelPos, blockPos);
                    float2 linearSamplePos1 = this.multisample4xConstants.GetLinearSamplePos1(texelPos, blockPos);
                    float2 linearSamplePos2 = this.multisample4xConstants.GetLinearSamplePos2(texelPos, blockPos);
                    float2 linearSamplePos3 = this.multisample4xConstants.GetLinearSamplePos3(texelPos, blockPos);
                    float2 linearSamplePos4 = this.multisample4xConstants.GetLinearSamplePos4(texelPos, blockPos);

                    float4 linearSample = this.borderConstants.GetSample(linearSamplePos);
                    float4 sample1 = this.borderConstants.GetSample(linearSamplePos1);
                    float4 sample2 = this.borderConstants.GetSample(linearSamplePos2);
                    float4 sample3 = this.borderConstants.GetSample(linearSamplePos3);
                    float4 sample4 = this.borderConstants.GetSample(linearSamplePos4);

                    return this.multisample4xConstants.CombineSamples(linearSample, sample1, sample2, sample3, sample4);
                }
            }
        }
    }
}
