/*
 * Defines Direct2D pixel shader effects that reorder the four channels of one input image. Each
 * output pixel comes from the input pixel at the same position. Each shader pairs an Execute
 * swizzle with a factory that native code can call to create the effect.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class PixelSwizzleTransform
{
    internal readonly partial struct SwizzleWZZYShader
    {
        /// <summary>
        /// The stdcall convention lets native Direct2D code call this through a function pointer;
        /// the new effect is written through effectImpl.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSwizzleWZZYEffect(void** effectImpl) =>
            D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleWZZYShader>(effectImpl);
    }

    [D2DInputSimple(0)]
    [D2DInputCount(1)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXWZYShader : IPixelShader<SwizzleXWZYShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleXWZYShader>.CreateTransform(in SwizzleXWZYShader shader) =>
            PixelShaderTransforms.CreateDefault<SwizzleXWZYShader>(shader);

        public Float4 Execute()
        {
            // Keeps X and Z in place and swaps Y with W; (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.4,
            // 0.3, 0.2).
            return D2D.GetInput(0).XWZY;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSwizzleXWZYEffect(void** effectImpl) =>
            D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXWZYShader>(effectImpl);
    }

    [D2DInputSimple(0)]
    [D2DInputCount(1)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYWZYShader : IPixelShader<SwizzleYWZYShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleYWZYShader>.CreateTransform(in SwizzleYWZYShader shader) =>
            PixelShaderTransforms.CreateDefault<SwizzleYWZYShader>(shader);

        public Float4 Execute()
        {
            // Puts Y in both the first and last channels and drops X; (0.1, 0.2, 0.3, 0.4) becomes
            // (0.2, 0.4, 0.3, 0.2).
            return D2D.GetInput(0).YWZY;
        }

        /// <summary>
        /// Same native entry pattern as the other factories, bound to the YWZY shader.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSwizzleYWZYEffect(void** effectImpl) =>
            D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYWZYShader>(effectImpl);
    }
}
