/*
 * Defines three single-input Direct2D pixel shaders that each reorder the four channels of the
 * input pixel at the same position. Point filtering with trivial sampling makes each output pixel
 * read exactly one unblended input pixel. Two shaders expose a stdcall factory that native
 * Direct2D can call to create the effect.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.Runtime.InteropServices;
#pragma warning disable format

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class PixelSwizzleTransform
{
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    internal readonly partial struct SwizzleYWXXShader : IPixelShader<SwizzleYWXXShader>
    {
        public Float4 Execute()
        {
            // Output takes channels y, w, x, x: input (0.1, 0.2, 0.3, 0.4) yields (0.2, 0.4, 0.1,
            // 0.1).
            return D2D.GetInput(0).YWXX;
        }

        /// <summary>
        /// Stores the new effect through effectImpl and returns the result code to the native
        /// caller.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
        internal static unsafe int CreateSwizzleYWXXEffect(void** effectImpl) => D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYWXXShader>(effectImpl);
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    internal readonly partial struct SwizzleZWXXShader : IPixelShader<SwizzleZWXXShader>
    {
        /// <summary>
        /// Supplies the library's default transform rather than a custom one.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZWXXShader>.CreateTransform(in SwizzleZWXXShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleZWXXShader>(in shader);
        }

        public Float4 Execute()
        {
            // Input (0.1, 0.2, 0.3, 0.4) yields (0.3, 0.4, 0.1, 0.1).
            return D2D.GetInput(0).ZWXX;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(System.Runtime.CompilerServices.CallConvStdcall) })]
        internal static unsafe int CreateSwizzleZWXXEffect(void** effectImpl) => D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZWXXShader>(effectImpl);
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    internal readonly partial struct SwizzleWWXXShader : IPixelShader<SwizzleWWXXShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleWWXXShader>.CreateTransform(in SwizzleWWXXShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleWWXXShader>(in shader);
        }

        public Float4 Execute()
        {
            // Input (0.1, 0.2, 0.3, 0.4) yields (0.4, 0.4, 0.1, 0.1).
            return D2D.GetInput(0).WWXX;
        }
    }
}
