/*
 * Defines three single-input Direct2D pixel shaders that rebuild each pixel by rearranging the
 * channels of the input pixel at the same position. Point filtering and trivial sampling mean each
 * output pixel reads exactly one input pixel, with no blending. Each shader hands itself to the
 * default transform factory. The first two also expose a stdcall entry point that native code can
 * call through a function pointer to create the effect; the third has none.
 */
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
    [D2DGeneratedPixelShaderDescriptor]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    internal readonly partial struct SwizzleXWZXShader : IPixelShader<SwizzleXWZXShader>, IPixelShader, ID2D1PixelShader
    {
        /// <summary>
        /// Uses the default transform, so Execute is the only per-pixel logic.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXWZXShader>.CreateTransform(in SwizzleXWZXShader shader) => PixelShaderTransforms.CreateDefault<SwizzleXWZXShader>(in shader);

        /// <summary>
        /// Output is (X, W, Z, X): input (0.2, 0.4, 0.6, 1.0) becomes (0.2, 1.0, 0.6, 0.2).
        /// </summary>
        public Float4 Execute() => D2D.GetInput(0).XWZX;

        /// <summary>
        /// The effect pointer is written through effectImpl, and the int status from
        /// CreateEffectUnsafe is passed straight back to the caller.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateXwzxEffect(void** effectImpl) => D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXWZXShader>(effectImpl);
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DGeneratedPixelShaderDescriptor]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    internal readonly partial struct SwizzleYWZXShader : IPixelShader<SwizzleYWZXShader>, IPixelShader, ID2D1PixelShader
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleYWZXShader>.CreateTransform(in SwizzleYWZXShader shader) => PixelShaderTransforms.CreateDefault<SwizzleYWZXShader>(in shader);

        /// <summary>
        /// Input (0.2, 0.4, 0.6, 1.0) becomes (0.4, 1.0, 0.6, 0.2).
        /// </summary>
        public Float4 Execute() => D2D.GetInput(0).YWZX;

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateYwzxEffect(void** effectImpl) => D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYWZXShader>(effectImpl);
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DGeneratedPixelShaderDescriptor]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    internal readonly partial struct SwizzleZWZXShader : IPixelShader<SwizzleZWZXShader>, IPixelShader, ID2D1PixelShader
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleZWZXShader>.CreateTransform(in SwizzleZWZXShader shader) => PixelShaderTransforms.CreateDefault<SwizzleZWZXShader>(in shader);

        /// <summary>
        /// Input (0.2, 0.4, 0.6, 1.0) becomes (0.6, 1.0, 0.6, 0.2), so blue appears twice.
        /// </summary>
        public Float4 Execute() => D2D.GetInput(0).ZWZX;
    }
}
