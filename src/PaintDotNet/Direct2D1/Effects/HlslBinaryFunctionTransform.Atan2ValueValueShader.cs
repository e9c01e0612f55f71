using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

partial class HlslBinaryFunctionTransform
{
    // The half of Atan2ValueValueShader (HlslBinaryFunctionTransform.2.cs) that holds its constants: no inputs,
    // value1 is the y term and value2 the x term of atan2, like the other value-value shaders.
    [D2DInputCount(0)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct Atan2ValueValueShader
    {
        private readonly Float4 value1;
        private readonly Float4 value2;

        static Atan2ValueValueShader IValue1Value2Shader<Atan2ValueValueShader>.Create(Float4 value1, Float4 value2)
            => new Atan2ValueValueShader(value1, value2);

        static IPixelShaderTransformImpl IPixelShader<Atan2ValueValueShader>.CreateTransform(in Atan2ValueValueShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);
    }
}
