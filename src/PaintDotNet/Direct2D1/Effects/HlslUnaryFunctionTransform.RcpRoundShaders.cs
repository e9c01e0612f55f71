/*
 * Defines Direct2D pixel shaders that each read one point-filtered input pixel and return an HLSL
 * function of it, applied separately to every component: reciprocal, rounding and reciprocal
 * square root. Each shader hands its own value to PixelShaderTransforms.CreateDefault to build its
 * transform.
 */
using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects
{
    internal static partial class HlslUnaryFunctionTransform
    {
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct RcpShader : IPixelShader<RcpShader>
        {
            public Float4 Execute()
            {
                // Computes 1/x on all four channels, alpha included, so (0.25, 4, 1, 0.5) becomes
                // (4, 0.25, 1, 2); a zero channel becomes infinity.
                return Hlsl.Rcp(D2D.GetInput(0));
            }

            static IPixelShaderTransformImpl IPixelShader<RcpShader>.CreateTransform(in RcpShader shader)
            {
                // Passes the shader by reference to get the default transform built from the
                // descriptor attributes.
                return PixelShaderTransforms.CreateDefault(in shader);
            }
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct RoundShader : IPixelShader<RoundShader>
        {
            public Float4 Execute()
            {
                // Rounds every channel, alpha too, to the nearest whole number, so fractional
                // colour values collapse to 0 or 1.
                return Hlsl.Round(D2D.GetInput(0));
            }

            static IPixelShaderTransformImpl IPixelShader<RoundShader>.CreateTransform(in RoundShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }
        }

        internal readonly partial struct RadiansShader : IPixelShader<RadiansShader>
        {
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct RsqrtShader : IPixelShader<RsqrtShader>
        {
            public Float4 Execute()
            {
                // Computes 1/sqrt(x) per channel, so 4 gives 0.5; zero gives infinity and negative
                // input gives NaN.
                return Hlsl.Rsqrt(D2D.GetInput(0));
            }

            static IPixelShaderTransformImpl IPixelShader<RsqrtShader>.CreateTransform(in RsqrtShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }
        }
    }
}
