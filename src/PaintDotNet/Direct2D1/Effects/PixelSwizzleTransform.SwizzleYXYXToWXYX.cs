/*
 * Defines Direct2D pixel shaders that reorder the four channels of each pixel from a single
 * point-sampled input, plus unmanaged stdcall entry points that build a D2D effect from a shader
 * type. Each Execute reads input 0 at the current pixel and returns a swizzled Float4, and
 * CreateTransform supplies the default transform.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class PixelSwizzleTransform
{
    internal readonly partial struct SwizzleYXYXShader : IPixelShader<SwizzleYXYXShader>
    {
        /// <summary>
        /// Native code calls this through a stdcall function pointer; it returns the int status
        /// from CreateEffectUnsafe, which fills effectImpl.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        internal static unsafe int CreateYxyxEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYXYXShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZXYXShader : IPixelShader<SwizzleZXYXShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleZXYXShader>.CreateTransform(in SwizzleZXYXShader shader) =>
            PixelShaderTransforms.CreateDefault(in shader);

        /// <summary>
        /// Example: an input of (0.1, 0.2, 0.3, 0.4) gives (0.3, 0.1, 0.2, 0.1), so X appears twice
        /// and W is dropped.
        /// </summary>
        public Float4 Execute() => D2D.GetInput(0).ZXYX;

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        internal static unsafe int CreateZxyxEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZXYXShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWXYXShader : IPixelShader<SwizzleWXYXShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleWXYXShader>.CreateTransform(in SwizzleWXYXShader shader) =>
            PixelShaderTransforms.CreateDefault(in shader);

        /// <summary>
        /// Example: an input of (0.1, 0.2, 0.3, 0.4) gives (0.4, 0.1, 0.2, 0.1), so W moves to the
        /// first component and Z is dropped.
        /// </summary>
        public Float4 Execute() => D2D.GetInput(0).WXYX;
    }
}
