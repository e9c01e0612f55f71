/*
 * Wraps elementwise HLSL functions as Direct2D pixel-shader effects, each reading one input pixel
 * and returning the function of all four channels. Each struct also exposes a stdcall factory that
 * native Direct2D can call through a function pointer to create an effect instance for that
 * shader.
 */
#pragma warning disable CS8500 // takes address of managed type

using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class HlslUnaryFunctionTransform
{
    internal readonly partial struct TanShader : IPixelShader<TanShader>
    {
        /// <summary>
        /// Native code calls this directly, so it must stay static with blittable parameters; the
        /// int result from CreateEffectUnsafe is passed back unchanged.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateTanEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<TanShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct TanhShader : IPixelShader<TanhShader>
    {
        /// <summary>
        /// Uses the default transform, so the output maps one-to-one onto input pixel positions.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<TanhShader>.CreateTransform(in TanhShader shader) => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // Tanh applies per channel, alpha included; for example, 0.5 becomes about 0.462, and
            // 1.0 becomes about 0.762.
            return Hlsl.Tanh(D2D.GetInput(0));
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateTanhEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<TanhShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct TruncShader : IPixelShader<TruncShader>
    {
        static IPixelShaderTransformImpl IPixelShader<TruncShader>.CreateTransform(in TruncShader shader) => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute()
        {
            // Trunc drops the fraction toward zero, so 1.7 becomes 1 and -0.3 becomes zero, while
            // 1.0 stays 1.
            return Hlsl.Trunc(D2D.GetInput(0));
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateTruncEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<TruncShader>(effectImpl);
        }
    }
}
