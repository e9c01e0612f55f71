/*
 * Defines two Direct2D pixel shaders for this transform. One takes no inputs and outputs, per
 * channel, the smaller of two constant Float4 values; the other reads two point-sampled inputs and
 * raises the absolute value of the first to the power of the second.
 */
namespace PaintDotNet.Direct2D1.Effects;

using ComputeSharp;
using ComputeSharp.D2D1;

internal sealed partial class HlslBinaryFunctionTransform
    : HlslTransform
{
    [D2DInputCount(0)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct MinValueValueShader
        : HlslTransform.IValue1Value2Shader<MinValueValueShader>
    {
        private readonly Float4 value1;
        private readonly Float4 value2;

        /// <summary>
        /// Lets code that is generic over IValue1Value2Shader build this shader from its two
        /// constants.
        /// </summary>
        static MinValueValueShader HlslTransform.IValue1Value2Shader<MinValueValueShader>.Create(Float4 value1, Float4 value2) => new MinValueValueShader(value1, value2);

        static IPixelShaderTransformImpl IPixelShader<MinValueValueShader>.CreateTransform(in MinValueValueShader shader) => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute() => Hlsl.Min(this.value1, this.value2);
    }

    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct PowInputInputShader
        : IPixelShader<PowInputInputShader>
    {
        static IPixelShaderTransformImpl IPixelShader<PowInputInputShader>.CreateTransform(in PowInputInputShader shader) => PixelShaderTransforms.CreateDefault(in shader);

        /// <summary>
        /// Abs keeps the base non-negative, so a channel of -2 with exponent 3 yields 8, not -8.
        /// </summary>
        public Float4 Execute() => Hlsl.Pow(Hlsl.Abs(D2D.GetInput(0)), D2D.GetInput(1));
    }
}
