/*
 * Per-channel maximum shaders for Direct2D. MaxInputValueShader compares each sampled pixel of
 * input 0 with a constant value2, and MaxValueInputShader puts its constant value1 in the first
 * slot instead. Generic code builds them through the IValue1 and IValue2 Create methods, and
 * Direct2D gets their transform from PixelShaderTransforms.CreateDefault. Execute then runs once
 * per output pixel on the GPU.
 */
using System.Runtime.CompilerServices;
using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryFunctionTransform
    : HlslTransform
{
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct MaxInputInputShader
        : IPixelShader<MaxInputInputShader>
    {
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct MaxInputValueShader
        : IValue2Shader<MaxInputValueShader>,
          IPixelShader<MaxInputValueShader>
    {
        /// <summary>
        /// Constant compared against every pixel of input 0, each of the four channels on its own.
        /// </summary>
        private readonly Float4 value2;

        /// <summary>
        /// Lets generic code build this shader from the constant alone.
        /// </summary>
        static MaxInputValueShader IValue2Shader<MaxInputValueShader>.Create(Float4 value2) => new(value2);

        static IPixelShaderTransformImpl IPixelShader<MaxInputValueShader>.CreateTransform(in MaxInputValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Example: texel (0.2, 0.8, 0.5, 1) with value2 (0.5, 0.5, 0.5, 0.5) gives (0.5, 0.8,
            // 0.5, 1), so value2 acts as a per-channel floor.
            return Hlsl.Max(D2D.GetInput(0), this.value2);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct MaxValueInputShader
        : IValue1Shader<MaxValueInputShader>,
          IPixelShader<MaxValueInputShader>
    {
        /// <summary>
        /// Per-channel floor applied to input 0.
        /// </summary>
        private readonly Float4 value1;

        static MaxValueInputShader IValue1Shader<MaxValueInputShader>.Create(Float4 value1) => new(value1);

        static IPixelShaderTransformImpl IPixelShader<MaxValueInputShader>.CreateTransform(in MaxValueInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Max is symmetric, so this matches MaxInputValueShader for the same constant. This
            // type exists so the constant can fill the first-operand slot.
            return Hlsl.Max(this.value1, D2D.GetInput(0));
        }
    }
}
