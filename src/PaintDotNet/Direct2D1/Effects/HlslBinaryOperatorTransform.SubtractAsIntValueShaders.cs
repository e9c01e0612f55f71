/*
 * Defines Direct2D pixel shaders that read each float channel's bits as a 32-bit integer, do
 * integer arithmetic on them, and read the result back as float bits. One subtracts two constant
 * vectors and takes no image inputs. Another multiplies two sampled inputs pixel by pixel. The
 * stdcall entry points let native Direct2D code create a shader's effect through
 * D2D1PixelShaderEffect.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Direct2D1.PixelShaders;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryOperatorTransform
    : HlslTransform
{
    internal readonly partial struct SubtractAsIntValueInputShader
        : IValue1Shader<SubtractAsIntValueInputShader>
    {
        /// <summary>
        /// Native code calls this as an effect factory: the created effect is written through
        /// effectImpl, and the int status from CreateEffectUnsafe is passed straight back.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSubtractInputEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SubtractAsIntValueInputShader>(effectImpl);
        }
    }

    [D2DInputCount(0)]
    [D2DCompileOptions(D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.StripReflectionData)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct SubtractAsIntValueValueShader
        : IValue1Value2Shader<SubtractAsIntValueValueShader>
    {
        /// <summary>
        /// Only the bit patterns of these constants matter, since Execute reads every component as
        /// an int.
        /// </summary>
        readonly Float4 value1;
        readonly Float4 value2;

        static SubtractAsIntValueValueShader IValue1Value2Shader<SubtractAsIntValueValueShader>.Create(Float4 value1, Float4 value2)
        {
            return new SubtractAsIntValueValueShader(value1, value2);
        }

        static IPixelShaderTransformImpl IPixelShader<SubtractAsIntValueValueShader>.CreateTransform(in SubtractAsIntValueValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SubtractAsIntValueValueShader>(in shader);
        }

        public Float4 Execute()
        {
            // Works on raw bits per channel: with value1 = 2.0f (0x40000000) and value2 = 1.0f
            // (0x3F800000), the integer difference 0x00800000 reads back as the smallest normal
            // float, not 1.0.
            return Hlsl.AsFloat(Hlsl.AsInt(this.value1) - Hlsl.AsInt(this.value2));
        }

        /// <summary>
        /// Same factory pattern as the input shader, here for the constant-only variant.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSubtractValueEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SubtractAsIntValueValueShader>(effectImpl);
        }
    }

    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DCompileOptions(D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.StripReflectionData)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct MultiplyAsIntInputInputShader
        : IPixelShader<MultiplyAsIntInputInputShader>
    {
        static IPixelShaderTransformImpl IPixelShader<MultiplyAsIntInputInputShader>.CreateTransform(in MultiplyAsIntInputInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault<MultiplyAsIntInputInputShader>(in shader);
        }

        public Float4 Execute()
        {
            // Point filtering on both inputs keeps texels from being blended, so the bits
            // multiplied here are the stored ones and not interpolated mixtures.
            return Hlsl.AsFloat(Hlsl.AsInt(D2D.GetInput(0)) * Hlsl.AsInt(D2D.GetInput(1)));
        }
    }
}
