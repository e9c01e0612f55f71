/*
 * Builds Direct2D pixel shaders that treat each float channel's raw bits as a signed integer,
 * subtract per channel, and store the integer result's bits back as a float. The input-value
 * variant subtracts a constant from the pixel, and the value-input variant subtracts the pixel
 * from a constant. Each variant gets its constant through a static Create and builds its transform
 * with PixelShaderTransforms.CreateDefault.
 */
using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryOperatorTransform
{
    internal readonly partial struct SubtractAsIntInputInputShader
        : IPixelShader<SubtractAsIntInputInputShader>
    {
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.EnableLinking)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct SubtractAsIntInputValueShader
        : IValue2Shader<SubtractAsIntInputValueShader>
    {
        /// <summary>
        /// Raw bit pattern used as the subtrahend; AsInt reinterprets it and does not convert it.
        /// </summary>
        private readonly Float4 value2;

        static SubtractAsIntInputValueShader IValue2Shader<SubtractAsIntInputValueShader>.Create(Float4 value2) => new(value2);

        static IPixelShaderTransformImpl IPixelShader<SubtractAsIntInputValueShader>.CreateTransform(in SubtractAsIntInputValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Reinterpreting the bits is not numeric subtraction: 1.0 (bits 1065353216) minus 0.0
            // (bits 0) leaves 1065353216, which reads back as 1.0.
            return Hlsl.AsFloat(Hlsl.AsInt(D2D.GetInput(0)) - Hlsl.AsInt(value2));
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.EnableLinking)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct SubtractAsIntValueInputShader
        : IValue1Shader<SubtractAsIntValueInputShader>
    {
        private readonly Float4 value1;

        static SubtractAsIntValueInputShader IValue1Shader<SubtractAsIntValueInputShader>.Create(Float4 value1) => new(value1);

        static IPixelShaderTransformImpl IPixelShader<SubtractAsIntValueInputShader>.CreateTransform(in SubtractAsIntValueInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // The operands are reversed from the input-value shader, so the constant's bits come
            // first.
            return Hlsl.AsFloat(Hlsl.AsInt(value1) - Hlsl.AsInt(D2D.GetInput(0)));
        }
    }
}
