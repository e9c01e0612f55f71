/*
 * Defines Direct2D pixel shaders that reorder the four channels of each input pixel, plus stdcall
 * factories through which native code creates Direct2D effects from them. The ZZWX and WZWX
 * shaders each declare one simple input with point filtering and trivial sampling, so each output
 * pixel depends only on the input pixel at the same position.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class PixelSwizzleTransform
{
    internal readonly partial struct SwizzleYZWXShader
        : IPixelShader<SwizzleYZWXShader>
    {
        /// <summary>
        /// Marked for native callers, so it can be handed out as a function pointer; the created
        /// effect is written through effectImpl and the library's int status is returned.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        internal static unsafe int CreateYzwxEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYZWXShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZZWXShader
        : IPixelShader<SwizzleZZWXShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleZZWXShader>.CreateTransform(
            in SwizzleZZWXShader shader)
        {
            return PixelShaderTransforms.CreateDefault(shader);
        }

        /// <summary>
        /// Example: input (x, y, z, w) = (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.3, 0.4, 0.1), so z is
        /// duplicated and y is dropped.
        /// </summary>
        public Float4 Execute() => D2D.GetInput(0).ZZWX;

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        internal static unsafe int CreateZzwxEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZZWXShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWZWXShader
        : IPixelShader<SwizzleWZWXShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleWZWXShader>.CreateTransform(
            in SwizzleWZWXShader shader)
        {
            return PixelShaderTransforms.CreateDefault(shader);
        }

        /// <summary>
        /// Same example input becomes (0.4, 0.3, 0.4, 0.1), so w fills two channels and y is
        /// dropped.
        /// </summary>
        public Float4 Execute() => D2D.GetInput(0).WZWX;
    }
}
