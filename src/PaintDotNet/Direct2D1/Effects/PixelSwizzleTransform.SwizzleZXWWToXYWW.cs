/*
 * Three single-input Direct2D pixel shaders that rebuild each pixel from its own channels, so WXWW
 * outputs (w, x, w, w). Each reads only the current pixel, with point filtering, and the first two
 * also expose native stdcall factories that wrap the shader in a Direct2D effect.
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
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWXWWShader : IPixelShader<SwizzleWXWWShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleWXWWShader>.CreateTransform(in SwizzleWXWWShader shader)
        {
            // The stock transform is enough here because each output pixel depends only on the
            // same input pixel, so no rectangle mapping is needed.
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            Float4 value = D2D.GetInput(0);
            // Example: input (0.2, 0.4, 0.6, 1.0) becomes (1.0, 0.2, 1.0, 1.0), and the original y
            // and z are dropped.
            return value.WXWW;
        }

        /// <summary>
        /// Native callers receive the created effect through effectImpl, and the int passed back is
        /// whatever status CreateEffectUnsafe returns.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSwizzleWXWWEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleWXWWShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZXWWShader : IPixelShader<SwizzleZXWWShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleZXWWShader>.CreateTransform(in SwizzleZXWWShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            Float4 value = D2D.GetInput(0);
            // Example: (0.2, 0.4, 0.6, 1.0) becomes (0.6, 0.2, 1.0, 1.0).
            return value.ZXWW;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSwizzleZXWWEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZXWWShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXYWWShader : IPixelShader<SwizzleXYWWShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleXYWWShader>.CreateTransform(in SwizzleXYWWShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            Float4 value = D2D.GetInput(0);
            // Keeps x and y and copies w into both z and w, so (0.2, 0.4, 0.6, 1.0) becomes (0.2,
            // 0.4, 1.0, 1.0).
            return value.XYWW;
        }
    }
}
