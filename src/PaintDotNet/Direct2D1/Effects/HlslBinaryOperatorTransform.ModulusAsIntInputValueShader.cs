/*
 * Computes, per pixel, a component-wise integer remainder of the input by a constant operand,
 * treating both float4 values as raw int4 bit patterns. Generic code builds the shader through the
 * static Create and gets its default transform from CreateTransform.
 */
using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryOperatorTransform
{
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.EnableLinking)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct ModulusAsIntInputValueShader
        : IValue2Shader<ModulusAsIntInputValueShader>,
          IPixelShader<ModulusAsIntInputValueShader>
    {
        private readonly Float4 value2;

        static ModulusAsIntInputValueShader IValue2Shader<ModulusAsIntInputValueShader>.Create(Float4 value2)
        {
            return new ModulusAsIntInputValueShader(value2);
        }

        static IPixelShaderTransformImpl IPixelShader<ModulusAsIntInputValueShader>.CreateTransform(
            in ModulusAsIntInputValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Bits are reinterpreted, not converted: a channel holding the bits of int 7, with
            // value2 holding int 3, yields the bits of int 1.
            return Hlsl.AsFloat(Hlsl.AsInt(D2D.GetInput(0)) % Hlsl.AsInt(value2));
        }
    }
}
