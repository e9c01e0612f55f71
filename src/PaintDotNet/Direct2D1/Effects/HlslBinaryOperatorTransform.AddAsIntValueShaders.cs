/*
 * Direct2D pixel shaders that treat the bits of each float4 channel as integers, add or subtract
 * them, and turn the resulting bits back into floats. The value shader works on two constant
 * operands, and the input shader works on two sampled Direct2D inputs. Each effect is built
 * through an unmanaged stdcall factory that Direct2D calls natively.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Direct2D1.Effects;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryOperatorTransform : HlslTransform
{
    internal readonly partial struct AddAsIntValueInputShader : IValue1Shader<AddAsIntValueInputShader>
    {
        /// <summary>
        /// Direct2D invokes this through a native function pointer, hence stdcall and
        /// UnmanagedCallersOnly; the int returned is the result code from CreateEffectUnsafe, which
        /// writes the new effect into effectImpl.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateAddAsIntValueInputEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<AddAsIntValueInputShader>(effectImpl);
        }
    }

    [D2DInputCount(0)]
    [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.EnableLinking)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct AddAsIntValueValueShader : IValue1Value2Shader<AddAsIntValueValueShader>
    {
        /// <summary>
        /// The shader declares zero inputs, so these two constants are its only data.
        /// </summary>
        private readonly Float4 value1;
        private readonly Float4 value2;

        /// <summary>
        /// Lets generic code build this shader from two values through the interface without naming
        /// the concrete type.
        /// </summary>
        static AddAsIntValueValueShader IValue1Value2Shader<AddAsIntValueValueShader>.Create(Float4 value1, Float4 value2)
        {
            return new AddAsIntValueValueShader(value1, value2);
        }

        static IPixelShaderTransformImpl IPixelShader<AddAsIntValueValueShader>.CreateTransform(in AddAsIntValueValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Adds raw bit patterns rather than numbers: 1.0f (0x3F800000) plus 1.0f gives
            // 0x7F000000, which reads back as 2^127, not 2.0.
            return Hlsl.AsFloat(Hlsl.AsInt(this.value1) + Hlsl.AsInt(this.value2));
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateAddAsIntValueValueEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<AddAsIntValueValueShader>(effectImpl);
        }
    }

    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.EnableLinking)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SubtractAsIntInputInputShader : IPixelShader<SubtractAsIntInputInputShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SubtractAsIntInputInputShader>.CreateTransform(in SubtractAsIntInputInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Point filtering and trivial sampling mean each output pixel combines only the same
            // pixel of both inputs, channel by channel, subtracting the second input's bits from
            // the first's.
            return Hlsl.AsFloat(Hlsl.AsInt(D2D.GetInput(0)) - Hlsl.AsInt(D2D.GetInput(1)));
        }
    }
}
