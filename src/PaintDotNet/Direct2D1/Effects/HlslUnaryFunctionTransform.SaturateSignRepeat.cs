/*
 * Applies one elementwise HLSL math function to every channel of a single Direct2D input, with one
 * pixel shader per function. Each shader reads its input with point filtering, so neighboring
 * pixels are never blended, and returns the transformed four-channel value. The saturate and sign
 * shaders also declare trivial sampling and build their transform through the default factory.
 */
using ComputeSharp.D2D1;
using static ComputeSharp.Hlsl;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class HlslUnaryFunctionTransform
{
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct RsqrtShader : IPixelShader<RsqrtShader>
    {
        /// <inheritdoc/>
        public float4 Execute()
        {
            // Per channel 1/sqrt(x): 4 gives 0.5, 0 gives infinity and negative values give NaN.
            float4 result = Rsqrt(D2D.GetInput(0));

            return result;
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SaturateShader : IPixelShader<SaturateShader>
    {
        /// <inheritdoc/>
        static IPixelShaderTransformImpl IPixelShader<SaturateShader>.CreateTransform(in SaturateShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        /// <inheritdoc/>
        public float4 Execute()
        {
            // Clamps each channel to 0..1, so 1.3 becomes 1 and -0.2 becomes 0.
            float4 result = Saturate(D2D.GetInput(0));

            return result;
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SignShader : IPixelShader<SignShader>
    {
        /// <inheritdoc/>
        static IPixelShaderTransformImpl IPixelShader<SignShader>.CreateTransform(in SignShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        /// <inheritdoc/>
        public float4 Execute()
        {
            // Sign yields an integer -1, 0 or 1 per channel, so the cast turns -0.5 into -1.0.
            float4 result = (float4)Sign(D2D.GetInput(0));

            return result;
        }
    }
}
