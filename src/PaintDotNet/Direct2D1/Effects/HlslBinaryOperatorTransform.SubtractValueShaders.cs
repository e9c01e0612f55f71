/*
 * Per-channel float subtraction shaders for three operand arrangements: input minus constant,
 * constant minus input, and constant minus constant. SubtractInputValueShader is reached through
 * its stdcall factory CreateSubtractInputValueEffect. The other two structs carry their constants
 * as fields, an IValue Create method for generic callers, and a CreateDefault transform. Nothing
 * clamps the result, so channels can fall below 0 or rise above 1.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryOperatorTransform
    : HlslTransform
{
    internal readonly partial struct SubtractInputValueShader : IValue2Shader<SubtractInputValueShader>
    {
        /// <summary>
        /// Direct2D calls this as the effect factory through a native stdcall pointer, so it cannot
        /// be called directly from managed code. It returns an HRESULT.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSubtractInputValueEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SubtractInputValueShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.EnableLinking)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct SubtractValueInputShader : IValue1Shader<SubtractValueInputShader>
    {
        /// <summary>
        /// Constant minuend. Example: value1 (1, 1, 1, 1) minus texel (0.2, 0.4, 0.6, 1) gives
        /// (0.8, 0.6, 0.4, 0), which inverts the color channels and zeroes alpha.
        /// </summary>
        private readonly float4 value1;

        static SubtractValueInputShader IValue1Shader<SubtractValueInputShader>.Create(float4 value1)
        {
            return new SubtractValueInputShader(value1);
        }

        static IPixelShaderTransformImpl IPixelShader<SubtractValueInputShader>.CreateTransform(in SubtractValueInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public float4 Execute()
        {
            // The operands are the reverse of SubtractInputValueShader: the constant minus the
            // sampled pixel.
            return value1 - D2D.GetInput(0);
        }

        /// <summary>
        /// Native factory for SubtractValueInputShader, called by Direct2D the same way as
        /// CreateSubtractInputValueEffect.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSubtractValueInputEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SubtractValueInputShader>(effectImpl);
        }
    }

    [D2DInputCount(0)]
    [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.EnableLinking)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct SubtractValueValueShader : IValue1Value2Shader<SubtractValueValueShader>
    {
        /// <summary>
        /// Minuend. Order matters, since subtraction does not commute.
        /// </summary>
        private readonly float4 value1;
        /// <summary>
        /// Subtrahend. Example: value1 0.25 and value2 0.75 give -0.5 in that channel.
        /// </summary>
        private readonly float4 value2;

        static SubtractValueValueShader IValue1Value2Shader<SubtractValueValueShader>.Create(float4 value1, float4 value2)
        {
            // Arguments go to value1 and value2 in this order, so a caller that swaps them negates
            // the result.
            return new SubtractValueValueShader(value1, value2);
        }

        static IPixelShaderTransformImpl IPixelShader<SubtractValueValueShader>.CreateTransform(in SubtractValueValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        /// <summary>
        /// With no inputs, every output pixel gets the same constant, value1 - value2.
        /// </summary>
        public float4 Execute()
        {
            return value1 - value2;
        }
    }
}
