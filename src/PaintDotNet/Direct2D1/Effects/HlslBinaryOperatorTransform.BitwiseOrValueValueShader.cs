/*
 * Two Direct2D pixel shaders, built with ComputeSharp.D2D1, that combine the raw 32-bit patterns
 * of float channels instead of their numeric values. The OR shader takes no inputs and ORs two
 * constant Float4 values, so it fills every pixel with the same colour. The XOR shader reads two
 * input images with point sampling and XORs their bits at each pixel. Each shader hands itself to
 * PixelShaderTransforms.CreateDefault to get its transform.
 */
using System.Diagnostics.CodeAnalysis;
using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryOperatorTransform
{
    /// <summary>
    /// The type 1 pixel shader for <see cref="HlslTransform.IValue1Value2Shader{T}"/>.
    /// Computes (bits of per-channel floating point value1) | (bits of per-channel floating point value2).
    /// </summary>
    [D2DInputCount(0)]
    [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.EnableLinking)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Shader scaffolding code naming conventions are not respected.")]
    internal readonly partial struct BitwiseOrValueValueShader
        : HlslTransform.IValue1Value2Shader<BitwiseOrValueValueShader>
    {
        /// <summary>
        /// Constant values, set by the constructor that AutoConstructor generates in field order,
        /// which Create calls.
        /// </summary>
        private readonly Float4 value1;
        private readonly Float4 value2;

        /// <summary>
        /// Lets generic code written against IValue1Value2Shader build this shader from two
        /// constants without naming its type.
        /// </summary>
        static BitwiseOrValueValueShader HlslTransform.IValue1Value2Shader<BitwiseOrValueValueShader>.Create(Float4 value1, Float4 value2)
            => new(value1, value2);

        static IPixelShaderTransformImpl IPixelShader<BitwiseOrValueValueShader>.CreateTransform(in BitwiseOrValueValueShader shader)
            => PixelShaderTransforms.CreateDefault(shader);

        public Float4 Execute()
        {
            // Reinterpreting the bits gives results unlike arithmetic: 1.0 (0x3F800000) | 2.0
            // (0x40000000) gives 0x7F800000, which reads back as positive infinity.
            return Hlsl.AsFloat(Hlsl.AsUInt(this.value1) | Hlsl.AsUInt(this.value2));
        }
    }

    /// <summary>
    /// The type 1 pixel shader for <see cref="HlslBinaryOperatorTransform"/>.
    /// Computes (bits of per-channel floating point input 0) ^ (bits of per-channel floating point input 1).
    /// </summary>
    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.EnableLinking)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct BitwiseXorInputInputShader : IPixelShader<BitwiseXorInputInputShader>
    {
        static IPixelShaderTransformImpl IPixelShader<BitwiseXorInputInputShader>.CreateTransform(in BitwiseXorInputInputShader shader)
            => PixelShaderTransforms.CreateDefault(shader);

        public Float4 Execute()
        {
            // Both inputs are read at the output pixel's own position. Equal inputs XOR to
            // all-zero bits, which read as 0.0 in every channel.
            return Hlsl.AsFloat(Hlsl.AsUInt(D2D.GetInput(0)) ^ Hlsl.AsUInt(D2D.GetInput(1)));
        }
    }
}
