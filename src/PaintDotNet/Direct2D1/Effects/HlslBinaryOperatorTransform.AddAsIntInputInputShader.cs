/*
 * Defines a two-input Direct2D pixel shader that reads the same-position pixel from each input
 * with point filtering. It reinterprets each float4 as four ints, adds them per channel, and
 * reinterprets the sum back as floats.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Direct2D1.Effects
{
    internal sealed partial class HlslBinaryOperatorTransform
    {
        [D2DInputCount(2)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DInputSimple(1)]
        [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
        [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.EnableLinking)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct AddAsIntInputInputShader
            : IPixelShader<AddAsIntInputInputShader>
        {
            /// <summary>
            /// Uses the stock transform; with simple inputs and trivial sampling, each output pixel
            /// needs only the matching input pixels.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<AddAsIntInputInputShader>.CreateTransform(
                in AddAsIntInputInputShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            public Float4 Execute()
            {
                // The addition is on raw bit patterns, not float values; if input 1 is all zero
                // bits, the output bits equal input 0's.
                return Hlsl.AsFloat(Hlsl.AsInt(D2D.GetInput(0)) + Hlsl.AsInt(D2D.GetInput(1)));
            }
        }
    }
}
