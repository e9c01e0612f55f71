/*
 * Defines Direct2D pixel shaders, built with ComputeSharp, that each apply one HLSL intrinsic to
 * every channel of a single input pixel: 2^x, floor, or the fractional part. Each shader reads
 * input 0 with point filtering. Its CreateTransform hands the shader struct to the default
 * transform factory, so the struct carries no per-instance state.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Direct2D1.Effects
{
    /// <summary>
    /// Applies a function transform on each pixel.
    /// </summary>
    internal static partial class HlslUnaryFunctionTransform
    {
        /// <summary>
        /// Computes 2^X per channel.
        /// </summary>
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct Exp2Shader : IPixelShader<Exp2Shader>
        {
            static IPixelShaderTransformImpl IPixelShader<Exp2Shader>.CreateTransform(in Exp2Shader shader)
            {
                // The shader has no fields, so the default transform only needs the descriptor
                // generated from the attributes.
                return PixelShaderTransforms.CreateDefault<Exp2Shader>(in shader);
            }

            public Float4 Execute()
            {
                // All four channels, alpha included, are transformed: 3 becomes 8, and -1 becomes
                // 0.5.
                return Hlsl.Exp2(D2D.GetInput(0));
            }
        }

        /// <summary>
        /// Computes e^X per channel.
        /// </summary>
        internal readonly partial struct ExpShader : IPixelShader<ExpShader>
        {
        }

        /// <summary>
        /// Computes the largest integer value that is not greater than X per channel.
        /// </summary>
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct FloorShader : IPixelShader<FloorShader>
        {
            static IPixelShaderTransformImpl IPixelShader<FloorShader>.CreateTransform(in FloorShader shader)
            {
                return PixelShaderTransforms.CreateDefault<FloorShader>(in shader);
            }

            /// <summary>
            /// TrivialSampling fits here because the output pixel depends only on the input pixel
            /// at the same position.
            /// </summary>
            public Float4 Execute()
            {
                // Floor rounds toward negative infinity, so -1.25 becomes -2 and 2.7 becomes 2.
                return Hlsl.Floor(D2D.GetInput(0));
            }
        }

        /// <summary>
        /// Computes the value of X-floor(X) per channel.
        /// </summary>
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct FracShader : IPixelShader<FracShader>
        {
            static IPixelShaderTransformImpl IPixelShader<FracShader>.CreateTransform(in FracShader shader)
            {
                return PixelShaderTransforms.CreateDefault<FracShader>(in shader);
            }

            public Float4 Execute()
            {
                // The result is x minus floor(x), so it is never negative: -1.25 gives -1.25 -
                // (-2) = 0.75.
                return Hlsl.Frac(D2D.GetInput(0));
            }
        }
    }
}
