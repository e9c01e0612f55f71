/*
 * Swaps the operands of the input-by-value modulus shader: the constant value1 is the dividend and
 * the input pixel is the divisor. Both are read as raw int4 bits, and the integer remainder is
 * returned as float bits.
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
    internal readonly partial struct ModulusAsIntValueInputShader
        : IValue1Shader<ModulusAsIntValueInputShader>,
          IPixelShader<ModulusAsIntValueInputShader>
    {
        private readonly Float4 value1;

        static ModulusAsIntValueInputShader IValue1Shader<ModulusAsIntValueInputShader>.Create(Float4 value1)
        {
            return new ModulusAsIntValueInputShader(value1);
        }

        static IPixelShaderTransformImpl IPixelShader<ModulusAsIntValueInputShader>.CreateTransform(in ModulusAsIntValueInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Operand order matters here: value1 holding int 7 against an input channel holding
            // int 3 gives int 1, whereas input 7 against value1 3 gives 3.
            return Hlsl.AsFloat(Hlsl.AsInt(value1) % Hlsl.AsInt(D2D.GetInput(0)));
        }
    }
}
