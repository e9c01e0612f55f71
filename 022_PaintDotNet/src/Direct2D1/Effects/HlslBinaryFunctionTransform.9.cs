using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryFunctionTransform
    : HlslTransform
{
    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct PowInputInputShader
        : IPixelShader<PowInputInputShader>
    {
        /// <summary>
        /// All four channels are raised, alpha included, each with the exponent in the matching
        /// channel of input 1.
        /// </summary>
        public Float4 Execute()
        {
            // HLSL pow is undefined for a negative base, so Abs keeps every channel defined. A
            // channel of -0.5 with exponent 2 gives 0.25.
            return Hlsl.Pow(
                Hlsl.Abs(D2D.GetInput(0)),
                D2D.GetInput(1));
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct PowInputValueShader
        : IValue2Shader<PowInputValueShader>
    {
        /// <summary>
        /// Per-channel exponent, the same for every pixel.
        /// </summary>
        private readonly Float4 value2;

        static PowInputValueShader IValue2Shader<PowInputValueShader>.Create(Float4 value2)
        {
            return new PowInputValueShader(value2);
        }

        static IPixelShaderTransformImpl IPixelShader<PowInputValueShader>.CreateTransform(in PowInputValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            return Hlsl.Pow(
                Hlsl.Abs(D2D.GetInput(0)),
                value2);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct PowValueInputShader
        : IValue1Shader<PowValueInputShader>
    {
        private readonly Float4 value1;

        static PowValueInputShader IValue1Shader<PowValueInputShader>.Create(Float4 value1)
        {
            return new PowValueInputShader(value1);
        }

        static IPixelShaderTransformImpl IPixelShader<PowValueInputShader>.CreateTransform(in PowValueInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Abs is applied to the constant base here too, so a negative value1 behaves like its
            // magnitude.
            return Hlsl.Pow(
                Hlsl.Abs(value1),
                D2D.GetInput(0));
        }
    }
}
