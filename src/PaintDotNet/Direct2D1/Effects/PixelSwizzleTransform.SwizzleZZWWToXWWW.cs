/*
 * Defines Direct2D pixel shaders that rebuild each output pixel from the channels of their single
 * input. The first two pair an Execute swizzle with a default transform, and every struct shown
 * exposes a native stdcall CreateEffect entry point that builds a Direct2D effect for its own
 * shader type.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using static ComputeSharp.D2D1.D2D;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class PixelSwizzleTransform
{
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXWWWShader : IPixelShader<SwizzleXWWWShader>, IPixelShader, ID2D1PixelShader
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleXWWWShader>.CreateTransform(in SwizzleXWWWShader shader) => PixelShaderTransforms.CreateDefault<SwizzleXWWWShader>(in shader);

        /// <summary>
        /// Red keeps the input's X, and the other three channels take the input's W, so (0.2, 0.4,
        /// 0.6, 0.8) becomes (0.2, 0.8, 0.8, 0.8).
        /// </summary>
        public Float4 Execute() => GetInput(0).XWWW;

        /// <summary>
        /// UnmanagedCallersOnly means this method is reached only through a native function pointer
        /// and cannot be called directly from managed code.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl) => D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXWWWShader>(effectImpl);
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWZWWShader : IPixelShader<SwizzleWZWWShader>, IPixelShader, ID2D1PixelShader
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleWZWWShader>.CreateTransform(in SwizzleWZWWShader shader) => PixelShaderTransforms.CreateDefault<SwizzleWZWWShader>(in shader);

        /// <summary>
        /// Input (0.2, 0.4, 0.6, 0.8) yields (0.8, 0.6, 0.8, 0.8).
        /// </summary>
        public Float4 Execute() => GetInput(0).WZWW;

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl) => D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleWZWWShader>(effectImpl);
    }

    internal readonly partial struct SwizzleZZWWShader : IPixelShader<SwizzleZZWWShader>, IPixelShader, ID2D1PixelShader
    {
        /// <summary>
        /// Uses the same native entry pattern, creating the effect for the ZZWW shader type.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl) => D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZZWWShader>(effectImpl);
    }
}
