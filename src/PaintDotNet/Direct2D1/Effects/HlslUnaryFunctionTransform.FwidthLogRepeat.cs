/*
 * Wraps the HLSL fwidth and log intrinsics as one-input Direct2D pixel shaders that read input 0
 * at the current pixel and apply the function to each channel, and gives the frac and fwidth
 * shaders native entry points that create their effect instances.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class HlslUnaryFunctionTransform
{
    internal readonly partial struct FracShader
    {
        /// <summary>
        /// Because of UnmanagedCallersOnly with stdcall, native code can call this method through a
        /// function pointer, but managed code cannot call it directly.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateFracShaderEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<FracShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct FwidthShader
        : IPixelShader<FwidthShader>, ID2D1PixelShader
    {
        static IPixelShaderTransformImpl IPixelShader<FwidthShader>.CreateTransform(in FwidthShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // fwidth is abs(ddx) + abs(ddy) per channel; for example, a value of 0.2 with 0.5 to
            // the right and 0.1 below gives 0.3 + 0.1 = 0.4.
            return Hlsl.Fwidth(D2D.GetInput(0));
        }

        /// <summary>
        /// Same native factory pattern as the frac shader, returning the int result of
        /// CreateEffectUnsafe.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateFwidthShaderEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<FwidthShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct LogShader
        : IPixelShader<LogShader>, ID2D1PixelShader
    {
        static IPixelShaderTransformImpl IPixelShader<LogShader>.CreateTransform(in LogShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Natural log per channel, so 1 gives 0, 0 gives negative infinity and negative inputs
            // give NaN.
            return Hlsl.Log(D2D.GetInput(0));
        }
    }
}
