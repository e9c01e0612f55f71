/*
 * Pixel shader that outputs, per channel, the remainder of the constant value1 divided by each
 * pixel of its single input. The input is read at the pixel's own position with point filtering.
 */
using CommunityToolkit.HighPerformance;
using ComputeSharp;
using ComputeSharp.D2D1;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects;

partial class HlslBinaryFunctionTransform
{
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct FmodValueInputShader
        : IValue1Shader<FmodValueInputShader>
    {
        /// <summary>
        /// Dividend shared by every pixel.
        /// </summary>
        private readonly Float4 value1;

        /// <summary>
        /// Lets generic code build the shader from one value.
        /// </summary>
        static FmodValueInputShader IValue1Shader<FmodValueInputShader>.Create(Float4 value1)
            => new FmodValueInputShader(value1);

        static IPixelShaderTransformImpl IPixelShader<FmodValueInputShader>.CreateTransform(in FmodValueInputShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        /// <summary>
        /// The result keeps the sign of value1, e.g. fmod(-5, 3) = -2.
        /// </summary>
        public Float4 Execute()
            => Hlsl.Fmod(this.value1, D2D.GetInput(0));
    }
}
