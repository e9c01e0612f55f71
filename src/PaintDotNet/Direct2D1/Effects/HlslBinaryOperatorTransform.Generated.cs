/*
 * Builds Direct2D pixel shaders that XOR the raw bit patterns of two float4 operands, where each
 * operand is either an effect input or a constant value. The value shaders are created through the
 * IValue1Shader or IValue2Shader Create factories, then turned into default pixel-shader
 * transforms. The stdcall entry points let native Direct2D construct the effect around a shader
 * type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryOperatorTransform : HlslTransform
{
    // Pixel shaders

    internal readonly partial struct BitwiseXorInputInputShader
    {
        /// <summary>
        /// Unmanaged stdcall callback that hands Direct2D an effect instance for the given shader
        /// type and returns its HRESULT-style int.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateInputInputEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<BitwiseXorInputInputShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.EnableLinking)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct BitwiseXorInputValueShader : HlslTransform.IValue2Shader<BitwiseXorInputValueShader>, IPixelShader<BitwiseXorInputValueShader>
    {
        /// <summary>
        /// Constant second operand, XORed with every input pixel; its bits are used as-is, not as a
        /// numeric value.
        /// </summary>
        private readonly Float4 value2;

        static BitwiseXorInputValueShader HlslTransform.IValue2Shader<BitwiseXorInputValueShader>.Create(Float4 value2)
        {
            return new BitwiseXorInputValueShader(value2);
        }

        static IPixelShaderTransformImpl IPixelShader<BitwiseXorInputValueShader>.CreateTransform(in BitwiseXorInputValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Reinterprets each float channel as a uint, XORs, and reinterprets back, so no
            // rounding occurs. For example, 1.0f (0x3F800000) XOR 1.0f gives 0.0f, and a value of
            // all-zero bits returns the input unchanged.
            return Hlsl.AsFloat(Hlsl.AsUInt(D2D.GetInput(0)) ^ Hlsl.AsUInt(this.value2));
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateInputValueEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<BitwiseXorInputValueShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.EnableLinking)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct BitwiseXorValueInputShader : HlslTransform.IValue1Shader<BitwiseXorValueInputShader>, IPixelShader<BitwiseXorValueInputShader>
    {
        private readonly Float4 value1;

        static BitwiseXorValueInputShader HlslTransform.IValue1Shader<BitwiseXorValueInputShader>.Create(Float4 value1)
        {
            return new BitwiseXorValueInputShader(value1);
        }

        static IPixelShaderTransformImpl IPixelShader<BitwiseXorValueInputShader>.CreateTransform(in BitwiseXorValueInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // XOR is commutative, so this gives the same pixels as the input-value shader; only
            // the constant's slot differs.
            return Hlsl.AsFloat(Hlsl.AsUInt(this.value1) ^ Hlsl.AsUInt(D2D.GetInput(0)));
        }
    }
}
