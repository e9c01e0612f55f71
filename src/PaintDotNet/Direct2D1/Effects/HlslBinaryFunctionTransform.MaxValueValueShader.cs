using System.Diagnostics.CodeAnalysis;
using ComputeSharp;
using ComputeSharp.D2D1;
using static ComputeSharp.Hlsl;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// An <see cref="IPixelShader{TPixelShader}"/> transform that performs a binary function on the inputs.
/// </summary>
internal sealed partial class HlslBinaryFunctionTransform
    : HlslTransform
{
    /// <summary>
    /// The <see cref="IPixelShader{TPixelShader}"/> for a binary function (max) with no inputs.
    /// This is roughly the equivalent of an HLSL function <c>T F(T, T2)</c>, with both arguments stored in constants.
    /// </summary>
    [D2DInputCount(0)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct MaxValueValueShader
        : IValue1Value2Shader<MaxValueValueShader>
    {
        /// <summary>
        /// With no inputs, both operands are constants, so every output pixel gets the same
        /// per-channel max.
        /// </summary>
        private readonly Float4 value1;
        private readonly Float4 value2;

        /// <summary>
        /// Arguments map to fields in order; max is symmetric, so swapping them would not change
        /// the output.
        /// </summary>
        static MaxValueValueShader IValue1Value2Shader<MaxValueValueShader>.Create(Float4 value1, Float4 value2) => new(value1, value2);

        static IPixelShaderTransformImpl IPixelShader<MaxValueValueShader>.CreateTransform(in MaxValueValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        /// <inheritdoc/>
        public Float4 Execute() => Max(value1, value2);
    }

    /// <summary>
    /// The <see cref="IPixelShader{TPixelShader}"/> for a binary function (min) with two inputs.
    /// This is roughly the equivalent of an HLSL function <c>T F(T, T2)</c>, stored in 2 inputs.
    /// </summary>
    internal readonly partial struct MinInputInputShader
        : IPixelShader<MinInputInputShader>
    {
        /// <summary>
        /// Both inputs are simple and read at the output pixel's own position, so the per-channel
        /// min needs no neighbouring pixels.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<MinInputInputShader>.CreateTransform(in MinInputInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }
    }
}
