/*
 * Defines a Direct2D pixel shader, generated through ComputeSharp's D2D1 support, that maps each
 * output pixel's scene position into a scaled-up sample space and blends five input samples taken
 * around that point. The constructor bakes the border, scale and multisample settings into three
 * constant structs. Execute then runs them in a fixed chain: scene position to scaled-up position,
 * then texel and block positions, then five sample positions read through the soft-border
 * constants, and finally one combined color.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class AffineTransform2DEffect2
    {
        internal sealed partial class NearestNeighborUpLinearMultisample4xDownDrawTransform
        {
            [D2DInputCount(1)]
            [D2DInputComplex(0)]
            [D2DGeneratedPixelShaderDescriptor]
            [D2DRequiresScenePosition]
            internal readonly partial struct ScaleOnlySoftBorderShader
                : ID2D1PixelShader
            {
                /// <summary>
                /// These readonly fields are the shader's constant data: they are set once in the
                /// constructor and only read in Execute.
                /// </summary>
                private readonly SoftBorderConstants borderConstants;
                private readonly ScaleOnlyConstants transformConstants;
                private readonly NearestNeighborUpLinearMultisample4xDownConstants multisample4xConstants;

                public ScaleOnlySoftBorderShader(
                    RectInt32 inputRect,
                    Vector2Double scaledUpInvScale,
                    Vector2Double scaleUp)
                {
                    this.borderConstants = new SoftBorderConstants(inputRect);
                    this.transformConstants = new ScaleOnlyConstants(scaledUpInvScale);
                    // The multisample unit offset is multiplied by the same scaled-up scale as the
                    // position transform, so the extra sample offsets line up with that sample
                    // space.
                    this.multisample4xConstants = new NearestNeighborUpLinearMultisample4xDownConstants(
                        Msaa4xUnitOffset * scaledUpInvScale,
                        scaleUp);
                }

                public float4 Execute()
                {
                    float2 scenePos = D2D.GetScenePosition().XY;
                    float2 scaledUpPos = this.transformConstants.TransformSceneToSamplePosition(scenePos);
                    float2 texelPos = this.multisample4xConstants.GetTexelPos(scaledUpPos);
                    // The block position needs both the scaled-up position and the texel position,
                    // so GetTexelPos must run first.
                    float2 blockPos = this.multisample4xConstants.GetBlockPos(scaledUpPos, texelPos);

                    float4 linearSample = this.borderConstants.GetSample(
                        this.multisample4xConstants.GetLinearSamplePos(texelPos, blockPos));

                    float4 sample1 = this.borderConstants.GetSample(
                        this.multisample4xConstants.GetLinearSamplePos1(texelPos, blockPos));

                    float4 sample2 = this.borderConstants.GetSample(
                        this.multisample4xConstants.GetLinearSamplePos2(texelPos, blockPos));

                    float4 sample3 = this.borderConstants.GetSample(
                        this.multisample4xConstants.GetLinearSamplePos3(texelPos, blockPos));

                    float4 sample4 = this.borderConstants.GetSample(
                        this.multisample4xConstants.GetLinearSamplePos4(texelPos, blockPos));

                    // CombineSamples merges the linear sample and the four multisample samples
                    // into the output color.
                    return this.multisample4xConstants.CombineSamples(
                        linearSample,
                        sample1,
                        sample2,
                        sample3,
                        sample4);
                }
            }
        }
    }
}
