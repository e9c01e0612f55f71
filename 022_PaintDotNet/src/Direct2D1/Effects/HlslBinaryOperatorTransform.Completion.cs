using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// The members of these shaders that no other part holds: the constant operand, the factory that
/// builds the shader from it, the rectangle mapping (the default one: each output pixel reads the
/// input pixels at its own position) and, where no part has them, the shader's attributes and
/// Execute, written as the sibling shaders have them.
/// </summary>
internal sealed partial class HlslBinaryOperatorTransform
{
    internal readonly partial struct AddAsIntInputInputShader
    {
        static IPixelShaderTransformImpl IPixelShader<AddAsIntInputInputShader>.CreateTransform(in AddAsIntInputInputShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);
    }

    internal readonly partial struct AddInputValueShader
    {
        private readonly Float4 value2;

        static AddInputValueShader IValue2Shader<AddInputValueShader>.Create(Float4 value2) => new(value2);

        static IPixelShaderTransformImpl IPixelShader<AddInputValueShader>.CreateTransform(in AddInputValueShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);
    }

    internal readonly partial struct BitwiseAndInputInputShader
    {
        static IPixelShaderTransformImpl IPixelShader<BitwiseAndInputInputShader>.CreateTransform(in BitwiseAndInputInputShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);
    }

    internal readonly partial struct BitwiseOrInputInputShader
    {
        static IPixelShaderTransformImpl IPixelShader<BitwiseOrInputInputShader>.CreateTransform(in BitwiseOrInputInputShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);
    }

    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.EnableLinking)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct BitwiseXorInputInputShader
        : IPixelShader<BitwiseXorInputInputShader>
    {
        static IPixelShaderTransformImpl IPixelShader<BitwiseXorInputInputShader>.CreateTransform(in BitwiseXorInputInputShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        /// <summary>
        /// Exclusive-or of the two inputs' bit patterns, channel by channel, as the other bitwise
        /// shaders do.
        /// </summary>
        public Float4 Execute()
        {
            return Hlsl.AsFloat(Hlsl.AsUInt(D2D.GetInput(0)) ^ Hlsl.AsUInt(D2D.GetInput(1)));
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.EnableLinking)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct ModulusValueInputShader
    {
        private readonly Float4 value1;

        private ModulusValueInputShader(Float4 value1)
        {
            this.value1 = value1;
        }

        static ModulusValueInputShader IValue1Shader<ModulusValueInputShader>.Create(Float4 value1) => new(value1);

        static IPixelShaderTransformImpl IPixelShader<ModulusValueInputShader>.CreateTransform(in ModulusValueInputShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);
    }

    internal readonly partial struct MultiplyAsIntValueInputShader
    {
        private readonly Float4 value1;

        static MultiplyAsIntValueInputShader IValue1Shader<MultiplyAsIntValueInputShader>.Create(Float4 value1) => new(value1);

        static IPixelShaderTransformImpl IPixelShader<MultiplyAsIntValueInputShader>.CreateTransform(in MultiplyAsIntValueInputShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);
    }

    internal readonly partial struct MultiplyInputValueShader
    {
        static MultiplyInputValueShader IValue2Shader<MultiplyInputValueShader>.Create(Float4 value2) => new(value2);

        static IPixelShaderTransformImpl IPixelShader<MultiplyInputValueShader>.CreateTransform(in MultiplyInputValueShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);
    }

    internal readonly partial struct SubtractInputValueShader
    {
        private readonly Float4 value2;

        static SubtractInputValueShader IValue2Shader<SubtractInputValueShader>.Create(Float4 value2) => new(value2);

        static IPixelShaderTransformImpl IPixelShader<SubtractInputValueShader>.CreateTransform(in SubtractInputValueShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);
    }
}
