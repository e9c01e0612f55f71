using ComputeSharp;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// The members of these shaders that no other part holds: the constant operand, the factory that
/// builds the shader from it, and the rectangle mapping (the default one: each output pixel reads
/// the input pixel at its own position), written as the sibling shaders have them.
/// </summary>
internal sealed partial class HlslBinaryFunctionTransform
{
    internal readonly partial struct StepInputValueShader
    {
        private readonly Float4 value2;

        static StepInputValueShader IValue2Shader<StepInputValueShader>.Create(Float4 value2) => new(value2);

        static IPixelShaderTransformImpl IPixelShader<StepInputValueShader>.CreateTransform(in StepInputValueShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);
    }
}
