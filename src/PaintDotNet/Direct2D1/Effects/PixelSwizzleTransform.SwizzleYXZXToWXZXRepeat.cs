/*
 * Defines three single-input Direct2D pixel shaders that return the input pixel with its four
 * channels reordered, using ComputeSharp's D2D1 source generation. For each shader,
 * CreateTransform passes the shader value to the library's default pixel-shader transform, and
 * Execute is the per-pixel body run on the GPU. The YXZX and ZXZX shaders also expose stdcall
 * factory functions that native Direct2D code can call to create the effect.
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
    internal readonly partial struct SwizzleYXZXShader
        : IPixelShader<SwizzleYXZXShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleYXZXShader>.CreateTransform(in SwizzleYXZXShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleYXZXShader>(in shader);
        }

        public Float4 Execute()
        {
            // For an input of (0.1, 0.2, 0.3, 0.4), the output is (0.2, 0.1, 0.3, 0.1). X fills
            // both the second and the fourth channel, so the input's W value does not appear in
            // the output.
            return D2D.GetInput(0).YXZX;
        }

        /// <summary>
        /// UnmanagedCallersOnly lets native code call this method through a function pointer but
        /// not from managed code. The effect is written through effectImpl, and the int result is
        /// passed back to the native caller as an HRESULT.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        internal static unsafe int CreateSwizzleYXZXEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYXZXShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZXZXShader
        : IPixelShader<SwizzleZXZXShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleZXZXShader>.CreateTransform(in SwizzleZXZXShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleZXZXShader>(in shader);
        }

        public Float4 Execute()
        {
            // For an input of (0.1, 0.2, 0.3, 0.4), the output is (0.3, 0.1, 0.3, 0.1), so both Y
            // and W are dropped.
            return D2D.GetInput(0).ZXZX;
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        internal static unsafe int CreateSwizzleZXZXEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZXZXShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWXZXShader
        : IPixelShader<SwizzleWXZXShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleWXZXShader>.CreateTransform(in SwizzleWXZXShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleWXZXShader>(in shader);
        }

        public Float4 Execute()
        {
            // For an input of (0.1, 0.2, 0.3, 0.4), the output is (0.4, 0.1, 0.3, 0.1), which
            // moves W into the first channel and drops Y.
            return D2D.GetInput(0).WXZX;
        }
    }
}
