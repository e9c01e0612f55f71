/*
 * Defines a Direct2D pixel shader that outputs each input pixel's channels in the order alpha,
 * blue, blue, red. It also supplies the default transform for the shader and a native-callable
 * entry point that creates the effect.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

partial class PixelSwizzleTransform
{
    /// <summary>
    /// Swizzles the input, replacing its red channel with alpha, green with blue, and alpha with red.
    /// </summary>
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWZZXShader : IPixelShader<SwizzleWZZXShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleWZZXShader>.CreateTransform(in SwizzleWZZXShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleWZZXShader>(in shader);
        }

        /// <inheritdoc/>
        public Float4 Execute()
        {
            Float4 input = D2D.GetInput(0);
            // Output components take the input's w, z, z and x, so (0.1, 0.2, 0.3, 0.4) becomes
            // (0.4, 0.3, 0.3, 0.1), and green is dropped.
            return input.WZZX;
        }

        /// <summary>
        /// UnmanagedCallersOnly lets native code call this through a stdcall function pointer, and
        /// managed code cannot call it directly.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            // The int status from effect creation goes straight back to the native caller.
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleWZZXShader>(effectImpl);
        }
    }
}
