/*
 * Raises the magnitude of each sampled channel of input 0 to a constant per-channel power. Generic
 * code builds PowInputValueShader through IValue2Shader.Create, and both structs here hand
 * themselves to PixelShaderTransforms.CreateDefault for their Direct2D transform.
 */
using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryFunctionTransform
    : HlslTransform
{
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
            // Abs keeps the base non-negative, so the sign is dropped. Texel -0.5 with exponent 2
            // gives 0.25, and texel -2 with exponent 3 gives 8, not -8.
            return Hlsl.Pow(
                Hlsl.Abs(D2D.GetInput(0)),
                value2);
        }
    }

    internal readonly partial struct PowValueInputShader
        : IValue1Shader<PowValueInputShader>
    {
        static IPixelShaderTransformImpl IPixelShader<PowValueInputShader>.CreateTransform(in PowValueInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }
    }
}
