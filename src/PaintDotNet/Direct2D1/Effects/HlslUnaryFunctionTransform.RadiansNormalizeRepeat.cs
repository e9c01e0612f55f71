/*
 * Defines three single-input Direct2D pixel shaders, generated through ComputeSharp, that each
 * read the input pixel at the same position and apply one HLSL intrinsic to all four channels.
 * Each input is point-sampled, so values reach the math unblended. The results are not clamped,
 * which means outputs can fall outside the usual colour range.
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
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct RadiansShader : IPixelShader<RadiansShader>
        {
            static IPixelShaderTransformImpl IPixelShader<RadiansShader>.CreateTransform(in RadiansShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            public Float4 Execute()
            {
                // Scales each channel by pi/180, so 180 becomes about 3.14159 and 90 becomes about
                // 1.5708.
                return Hlsl.Radians(D2D.GetInput(0));
            }
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct Log10Shader : IPixelShader<Log10Shader>
        {
            public Float4 Execute()
            {
                // Takes the base-10 logarithm of each channel separately, so 100 becomes 2 and 1
                // becomes 0.
                Float4 result = Hlsl.Log10(D2D.GetInput(0));

                return result;
            }
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct NormalizeShader : IPixelShader<NormalizeShader>
        {
            static IPixelShaderTransformImpl IPixelShader<NormalizeShader>.CreateTransform(in NormalizeShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            public Float4 Execute()
            {
                // Divides the whole vector by its four-channel length, alpha included, so
                // (3,4,0,0) becomes (0.6,0.8,0,0).
                return Hlsl.Normalize(D2D.GetInput(0));
            }
        }
    }
}
