using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// The members of SmoothStepValueValueValueShader that its other declarations leave out, written
/// as its sibling ClampValueValueValueShader has them: no inputs, three constants, an output-only mapping.
/// </summary>
internal sealed partial class HlslTernaryFunctionTransform
{
    [D2DInputCount(0)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct SmoothStepValueValueValueShader
    {
        private readonly Float4 value1;
        private readonly Float4 value2;
        private readonly Float4 value3;

        static SmoothStepValueValueValueShader IValue1Value2Value3Shader<SmoothStepValueValueValueShader>.Create(Float4 value1, Float4 value2, Float4 value3)
            => new(value1, value2, value3);

        static IPixelShaderTransformImpl IPixelShader<SmoothStepValueValueValueShader>.CreateTransform(in SmoothStepValueValueValueShader shader)
            => PixelShaderTransforms.CreateOutputOnly(in shader);
    }
}
