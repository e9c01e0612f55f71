/*
 * Declares Direct2D pixel shaders, built with ComputeSharp, that reorder the four channels of one
 * input image. Each struct takes one simple input sampled with point filtering. Each struct also
 * exposes a stdcall entry point that native Direct2D can use as an effect factory to create the
 * effect for that shader.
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
    internal readonly partial struct SwizzleXWXYShader : IPixelShader<SwizzleXWXYShader>
    {
        /// <summary>
        /// Hands Direct2D the library's default transform for this shader, with no custom mapping
        /// of input and output rectangles.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXWXYShader>.CreateTransform(in SwizzleXWXYShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Builds the output from input channels x, w, x, y. For example, input (0.1, 0.2, 0.3,
            // 0.4) gives (0.1, 0.4, 0.1, 0.2).
            return GetInput(0).XWXY;
        }

        /// <summary>
        /// The attribute makes this method callable from native code with the stdcall convention,
        /// which a Direct2D effect factory needs.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateXWXYEffect(void** effectImpl)
        {
            // Creates the effect, writes it through effectImpl and returns the library's status
            // code.
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXWXYShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWZXYShader : IPixelShader<SwizzleWZXYShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleWZXYShader>.CreateTransform(in SwizzleWZXYShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // For example, input (0.1, 0.2, 0.3, 0.4) gives (0.4, 0.3, 0.1, 0.2).
            return GetInput(0).WZXY;
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateWZXYEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleWZXYShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZZXYShader : IPixelShader<SwizzleZZXYShader>
    {
        /// <summary>
        /// Native factory for the ZZXY shader, built the same way as the other two.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateZZXYEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZZXYShader>(effectImpl);
        }
    }
}
