/*
 * Defines three single-input Direct2D pixel shaders that each reorder the input's channels: YYYY
 * copies Y into every channel, while ZYYY and WYYY put Z or W first and Y in the other three. Each
 * shader pairs its Execute body with a stdcall factory that native code can call through a
 * function pointer to create the effect.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class PixelSwizzleTransform
{
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    internal readonly partial struct SwizzleYYYYShader : IPixelShader<SwizzleYYYYShader>
    {
        /// <summary>
        /// For an input of (0.1, 0.2, 0.3, 0.4) this returns (0.2, 0.2, 0.2, 0.2).
        /// </summary>
        public Float4 Execute() => D2D.GetInput(0).YYYY;

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSwizzleYYYYEffect(void** effectImpl)
            => D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYYYYShader>(effectImpl);
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    internal readonly partial struct SwizzleZYYYShader : IPixelShader<SwizzleZYYYShader>
    {
        /// <summary>
        /// Supplies the transform through PixelShaderTransforms.CreateDefault, unlike the YYYY
        /// shader, which declares no CreateTransform of its own.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZYYYShader>.CreateTransform(in SwizzleZYYYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleZYYYShader>(in shader);

        /// <summary>
        /// Input (0.1, 0.2, 0.3, 0.4) gives (0.3, 0.2, 0.2, 0.2).
        /// </summary>
        public Float4 Execute() => D2D.GetInput(0).ZYYY;

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSwizzleZYYYEffect(void** effectImpl)
            => D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZYYYShader>(effectImpl);
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    internal readonly partial struct SwizzleWYYYShader : IPixelShader<SwizzleWYYYShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleWYYYShader>.CreateTransform(in SwizzleWYYYShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleWYYYShader>(in shader);

        /// <summary>
        /// Input (0.1, 0.2, 0.3, 0.4) gives (0.4, 0.2, 0.2, 0.2).
        /// </summary>
        public Float4 Execute() => D2D.GetInput(0).WYYY;

        /// <summary>
        /// Native code enters this through a function pointer, so it passes back the int result of
        /// CreateEffectUnsafe rather than a managed object.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSwizzleWYYYEffect(void** effectImpl)
            => D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleWYYYShader>(effectImpl);
    }
}
