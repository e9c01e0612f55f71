/*
 * Direct2D pixel shaders that OR the raw 32-bit patterns of each float4 channel and reinterpret
 * the result as float, so the bits matter rather than the numeric values. One shader ORs input 0
 * with a constant second operand, and the other ORs a constant first operand with input 0. Each
 * exposes a stdcall factory that creates the effect for its shader type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using static ComputeSharp.D2D1.D2D;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryOperatorTransform
    : HlslTransform
{
    internal readonly partial struct BitwiseOrInputInputShader : IPixelShader<BitwiseOrInputInputShader>
    {
        /// <summary>
        /// Unmanaged stdcall entry point that native code can call to create this shader's effect;
        /// it passes effectImpl through and returns the status code from CreateEffectUnsafe.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateBitwiseOrInputInputEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<BitwiseOrInputInputShader>(effectImpl);
        }
    }

    // .Execute = AsFloat(AsUInt(GetInput(0)) | AsUInt(value2));
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.EnableLinking)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct BitwiseOrInputValueShader : IValue2Shader<BitwiseOrInputValueShader>
    {
        /// <summary>
        /// Constant right-hand operand for all four channels; only its bit pattern affects the
        /// result.
        /// </summary>
        private readonly Float4 value2;

        /// <summary>
        /// Lets code that is generic over IValue2Shader build this shader from the constant second
        /// operand.
        /// </summary>
        static BitwiseOrInputValueShader IValue2Shader<BitwiseOrInputValueShader>.Create(Float4 value2)
            => new(value2);

        static IPixelShaderTransformImpl IPixelShader<BitwiseOrInputValueShader>.CreateTransform(in BitwiseOrInputValueShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // Example: 1.0f has bits 0x3F800000, and ORing with bits 0x00000001 gives 0x3F800001,
            // the next float above 1.0.
            return Hlsl.AsFloat(Hlsl.AsUInt(GetInput(0)) | Hlsl.AsUInt(this.value2));
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateBitwiseOrInputValueEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<BitwiseOrInputValueShader>(effectImpl);
        }
    }

    // .Execute = AsFloat(AsUInt(value1) | AsUInt(GetInput(0)));
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.EnableLinking)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct BitwiseOrValueInputShader : IValue1Shader<BitwiseOrValueInputShader>
    {
        private readonly Float4 value1;

        static BitwiseOrValueInputShader IValue1Shader<BitwiseOrValueInputShader>.Create(Float4 value1)
            => new(value1);

        static IPixelShaderTransformImpl IPixelShader<BitwiseOrValueInputShader>.CreateTransform(in BitwiseOrValueInputShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // OR is commutative, so this gives the same result as BitwiseOrInputValueShader for
            // the same constant; the two differ only in which operand slot, value1 here, holds the
            // constant.
            return Hlsl.AsFloat(Hlsl.AsUInt(this.value1) | Hlsl.AsUInt(GetInput(0)));
        }
    }
}
