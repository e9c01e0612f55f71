/*
 * Bitwise AND shaders treat each float channel as its raw 32-bit pattern. Hlsl.AsUInt reinterprets
 * the bits without numeric conversion, the AND runs on those uints, and Hlsl.AsFloat turns the
 * result back into a float channel. The output therefore holds bits rather than a blended color.
 * The inputs are simple and point filtered, so texels arrive unchanged. The stdcall CreateEffect
 * methods are the native factories that Direct2D calls to create each effect.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryOperatorTransform
    : HlslTransform
{
    internal readonly partial struct BitwiseAndInputInputShader
        : IPixelShader<BitwiseAndInputInputShader>
    {
        /// <summary>
        /// Direct2D calls this as a native stdcall factory. The int it returns is the HRESULT.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<BitwiseAndInputInputShader>(effectImpl);
        }
    }

    [AutoConstructor]
    [D2DGeneratedPixelShaderDescriptor]
    [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.EnableLinking)]
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    internal readonly partial struct BitwiseAndInputValueShader
        : IValue2Shader<BitwiseAndInputValueShader>,
          IPixelShader<BitwiseAndInputValueShader>
    {
        /// <summary>
        /// Only this value's bit pattern is used, not its numeric value.
        /// </summary>
        private readonly Float4 value2;

        /// <summary>
        /// This lets generic code build the shader from a constant right-hand operand.
        /// </summary>
        static BitwiseAndInputValueShader IValue2Shader<BitwiseAndInputValueShader>.Create(Float4 value2)
        {
            return new BitwiseAndInputValueShader(value2);
        }

        static IPixelShaderTransformImpl IPixelShader<BitwiseAndInputValueShader>.CreateTransform(in BitwiseAndInputValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Example: texel 1.0 (bits 0x3F800000) AND value2 0.5 (bits 0x3F000000) gives
            // 0x3F000000, which is 0.5. A value2 channel with bits 0x7FFFFFFF clears only the sign
            // bit, so -2.0 becomes 2.0.
            return Hlsl.AsFloat(Hlsl.AsUInt(D2D.GetInput(0)) & Hlsl.AsUInt(value2));
        }

        /// <summary>
        /// Native factory for BitwiseAndInputValueShader, used the same way as the input-input
        /// factory above.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<BitwiseAndInputValueShader>(effectImpl);
        }
    }

    [AutoConstructor]
    [D2DGeneratedPixelShaderDescriptor]
    [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.EnableLinking)]
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    internal readonly partial struct BitwiseAndValueInputShader
        : IValue1Shader<BitwiseAndValueInputShader>,
          IPixelShader<BitwiseAndValueInputShader>
    {
        /// <summary>
        /// Constant left-hand mask. Like value2 in the input-value shader, it is read only for its
        /// bits.
        /// </summary>
        private readonly Float4 value1;

        /// <summary>
        /// Builds the shader with the constant in the first operand slot, for generic code that
        /// works through IValue1Shader.
        /// </summary>
        static BitwiseAndValueInputShader IValue1Shader<BitwiseAndValueInputShader>.Create(Float4 value1)
        {
            return new BitwiseAndValueInputShader(value1);
        }

        static IPixelShaderTransformImpl IPixelShader<BitwiseAndValueInputShader>.CreateTransform(in BitwiseAndValueInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // AND is commutative, so this gives the same result as BitwiseAndInputValueShader.
            // Only the slot the constant fills differs.
            return Hlsl.AsFloat(Hlsl.AsUInt(value1) & Hlsl.AsUInt(D2D.GetInput(0)));
        }
    }
}
