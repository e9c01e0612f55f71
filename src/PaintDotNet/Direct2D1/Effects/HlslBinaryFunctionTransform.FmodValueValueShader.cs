/*
 * Zero-input pixel shader that fills every output pixel with the per-channel remainder of two
 * constants, giving a uniform color.
 */
using CommunityToolkit.HighPerformance;
using ComputeSharp;
using ComputeSharp.D2D1;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1.Effects;

partial class HlslBinaryFunctionTransform
{
    [D2DInputCount(0)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct FmodValueValueShader
        : IValue1Value2Shader<FmodValueValueShader>
    {
        /// <summary>
        /// Dividend.
        /// </summary>
        private readonly Float4 value1;
        /// <summary>
        /// Divisor.
        /// </summary>
        private readonly Float4 value2;

        /// <summary>
        /// Lets generic code build the shader from two values.
        /// </summary>
        static FmodValueValueShader IValue1Value2Shader<FmodValueValueShader>.Create(Float4 value1, Float4 value2)
            => new FmodValueValueShader(value1, value2);

        static IPixelShaderTransformImpl IPixelShader<FmodValueValueShader>.CreateTransform(in FmodValueValueShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        /// <summary>
        /// Each channel is computed alone, e.g. fmod(7.5, 2) = 1.5.
        /// </summary>
        public Float4 Execute()
            => Hlsl.Fmod(this.value1, this.value2);
    }
}
