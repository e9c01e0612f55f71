/*
 * Defines two D2D1 pixel shaders that add a constant Float4 either to the pixel sampled from their
 * single input or to a second constant. Each one is built through the static Create method of its
 * value interface, and its transform comes from PixelShaderTransforms.CreateDefault.
 */
using System.Numerics;
using System.Runtime.CompilerServices;
using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryOperatorTransform
    : HlslTransform
{
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.EnableLinking)]
    [AutoConstructor]
    internal readonly partial struct AddValueInputShader
        : IValue1Shader<
            AddValueInputShader>
    {
        /// <summary>
        /// Set by the generated constructor that Create calls, and added to every pixel.
        /// </summary>
        private readonly Float4 value1;

        static AddValueInputShader IValue1Shader<AddValueInputShader>.Create(Float4 value1)
        {
            return new AddValueInputShader(value1);
        }

        static IPixelShaderTransformImpl IPixelShader<AddValueInputShader>.CreateTransform(in AddValueInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Adds per component with no clamping, e.g. value1 (0.1, 0.1, 0.1, 0) plus input (0.5,
            // 0.2, 0.3, 1) gives (0.6, 0.3, 0.4, 1).
            return value1 + D2D.GetInput(0);
        }
    }

    [D2DInputCount(0)]
    [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.EnableLinking)]
    [AutoConstructor]
    internal readonly partial struct AddValueValueShader
        : IValue1Value2Shader<
            AddValueValueShader>
    {
        private readonly Float4 value1;
        private readonly Float4 value2;

        static AddValueValueShader IValue1Value2Shader<AddValueValueShader>.Create(Float4 value1, Float4 value2)
        {
            return new AddValueValueShader(value1, value2);
        }

        static IPixelShaderTransformImpl IPixelShader<AddValueValueShader>.CreateTransform(in AddValueValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // With zero inputs, every output pixel is this same sum of the two constants.
            return value1 + value2;
        }
    }
}
