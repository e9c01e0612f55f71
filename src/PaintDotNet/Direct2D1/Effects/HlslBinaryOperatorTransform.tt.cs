/*
 * Defines Direct2D pixel shaders, built with ComputeSharp, that add two four-channel operands bit
 * by bit. Each channel's float bits are reinterpreted as a 32-bit integer, the integers are added,
 * and the sum is reinterpreted back as float bits. The input-value variant adds a constant to each
 * input pixel, and the value-input variant puts that constant on the left. Each variant is built
 * through a static Create factory on its value interface and uses the default pixel shader
 * transform. The stdcall factories let native Direct2D create the effect instances.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Direct2D1;
using PaintDotNet.Direct2D1.Shaders;
using PaintDotNet;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using static System.Math;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryOperatorTransform
{
    internal readonly partial struct AddAsIntInputInputShader
        : IPixelShader<AddAsIntInputInputShader>
    {
        /// <summary>
        /// Only native code calls this effect factory, through the stdcall convention, so managed
        /// code must not call it directly.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateInputShaderEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<AddAsIntInputInputShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.EnableLinking)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct AddAsIntInputValueShader
        : IValue2Shader<AddAsIntInputValueShader>,
        IPixelShader<AddAsIntInputValueShader>
    {
        /// <summary>
        /// This is the right-hand operand, the same for every pixel.
        /// </summary>
        private readonly Float4 value2;

        /// <summary>
        /// This is an explicit interface implementation, so callers reach it only through
        /// IValue2Shader, which builds the shader from the constant right-hand operand.
        /// </summary>
        static AddAsIntInputValueShader IValue2Shader<AddAsIntInputValueShader>.Create(Float4 value2)
        {
            return new AddAsIntInputValueShader(value2);
        }

        /// <summary>
        /// The default transform fits here because the input is marked simple, so each output pixel
        /// reads only the input pixel at the same position.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<AddAsIntInputValueShader>.CreateTransform(in AddAsIntInputValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // For example, a channel of 1.0f has bits 0x3F800000, and adding an integer 1 gives
            // 0x3F800001, which is the next float above 1.0 rather than 2.0.
            return Hlsl.AsFloat(Hlsl.AsInt(D2D.GetInput(0)) + Hlsl.AsInt(value2));
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateValueShaderEffect(void** effectImpl)
        {
            // Like the input-input factory, this may be invoked only from native code, because it
            // is marked UnmanagedCallersOnly.
            return D2D1PixelShaderEffect.CreateEffectUnsafe<AddAsIntInputValueShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.EnableLinking)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct AddAsIntValueInputShader
        : IValue1Shader<AddAsIntValueInputShader>,
        IPixelShader<AddAsIntValueInputShader>
    {
        /// <summary>
        /// This is the left-hand operand, the same for every pixel.
        /// </summary>
        private readonly Float4 value1;

        /// <summary>
        /// Only the IValue1Shader interface can reach this factory, which builds the shader from
        /// the constant left-hand operand.
        /// </summary>
        static AddAsIntValueInputShader IValue1Shader<AddAsIntValueInputShader>.Create(Float4 value1)
        {
            return new AddAsIntValueInputShader(value1);
        }

        /// <summary>
        /// As with the input-value shader, the simple input lets the default transform map each
        /// output pixel to the same input position.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<AddAsIntValueInputShader>.CreateTransform(in AddAsIntValueInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Integer addition commutes, so this matches the input-value shader; value1 stays on
            // the left to mirror its operand order.
            return Hlsl.AsFloat(Hlsl.AsInt(value1) + Hlsl.AsInt(D2D.GetInput(0)));
        }
    }
}
