/*
 * Evaluates a logarithm on each pixel of one Direct2D input, with one pixel shader for each of
 * natural log, base 2 and base 10. Each reads input 0 with point filtering, so neighbouring texels
 * are not blended before the log. The function is applied to all four channels, alpha included.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class HlslUnaryFunctionTransform
{
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct LogShader : IPixelShader<LogShader>
    {
        /// <summary>
        /// Exposed as a native stdcall entry point so unmanaged code can construct the effect; the
        /// new effect is written through effectImpl and the int status of the call is returned
        /// unchanged.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateLogEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<LogShader>(effectImpl);
        }

        public Float4 Execute()
        {
            return Hlsl.Log(D2D.GetInput(0));
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct Log2Shader : IPixelShader<Log2Shader>
    {
        /// <summary>
        /// Supplies the default pixel-shader transform for this shader instance.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<Log2Shader>.CreateTransform(in Log2Shader shader)
        {
            return PixelShaderTransforms.CreateDefault<Log2Shader>(in shader);
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateLog2Effect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<Log2Shader>(effectImpl);
        }

        public Float4 Execute()
        {
            // Per channel, an input of 8 gives 3, and zero gives negative infinity.
            return Hlsl.Log2(D2D.GetInput(0));
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct Log10Shader : IPixelShader<Log10Shader>
    {
        static IPixelShaderTransformImpl IPixelShader<Log10Shader>.CreateTransform(in Log10Shader shader)
        {
            return PixelShaderTransforms.CreateDefault<Log10Shader>(in shader);
        }

        public Float4 Execute()
        {
            // Per channel, 100 gives 2 and 1 gives 0.
            return Hlsl.Log10(D2D.GetInput(0));
        }
    }
}
