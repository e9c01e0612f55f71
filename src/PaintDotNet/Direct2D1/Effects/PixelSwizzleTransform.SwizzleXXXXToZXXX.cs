/*
 * Defines Direct2D pixel shaders that rebuild each pixel of one input by copying channels: every
 * output channel takes the input's X channel, except that two variants put Y or Z in the first
 * channel. The attributes declare one simple input with point filtering and trivial sampling, so
 * each output pixel depends only on the input pixel at the same position. Each shader gets its
 * transform from the library's default factory, and two of them also expose a stdcall entry point
 * that native code can call to create the effect.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using static ComputeSharp.D2D1.D2D;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class PixelSwizzleTransform
{
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXXXXShader : IPixelShader<PixelSwizzleTransform.SwizzleXXXXShader>
    {
        /// <summary>
        /// Returns the library's default transform for this shader; no shader-specific setup
        /// happens here.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<PixelSwizzleTransform.SwizzleXXXXShader>.CreateTransform(in PixelSwizzleTransform.SwizzleXXXXShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        /// <inheritdoc/>
        public Float4 Execute()
        {
            // Input 0 is the only input the attributes declare, and with trivial sampling it is
            // read at the current output position.
            Float4 color = GetInput(0);
            // Alpha is replaced too, so (0.2, 0.4, 0.6, 1.0) becomes (0.2, 0.2, 0.2, 0.2).
            return color.XXXX;
        }

        /// <summary>
        /// Because of UnmanagedCallersOnly, native code can call this through a stdcall function
        /// pointer, but managed code cannot call it directly.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSwizzleXXXXEffect(void** effectImpl)
        {
            // The created effect is written through effectImpl, and the library's status is
            // returned as an int.
            return D2D1PixelShaderEffect.CreateEffectUnsafe<PixelSwizzleTransform.SwizzleXXXXShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYXXXShader : IPixelShader<PixelSwizzleTransform.SwizzleYXXXShader>
    {
        static IPixelShaderTransformImpl IPixelShader<PixelSwizzleTransform.SwizzleYXXXShader>.CreateTransform(in PixelSwizzleTransform.SwizzleYXXXShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        /// <inheritdoc/>
        public Float4 Execute()
        {
            Float4 color = GetInput(0);
            // For (0.2, 0.4, 0.6, 1.0) the result is (0.4, 0.2, 0.2, 0.2): Y moves to the first
            // channel and X fills the other three, alpha included.
            return color.YXXX;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSwizzleYXXXEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<PixelSwizzleTransform.SwizzleYXXXShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZXXXShader : IPixelShader<PixelSwizzleTransform.SwizzleZXXXShader>
    {
        static IPixelShaderTransformImpl IPixelShader<PixelSwizzleTransform.SwizzleZXXXShader>.CreateTransform(in PixelSwizzleTransform.SwizzleZXXXShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        /// <inheritdoc/>
        public Float4 Execute()
        {
            Float4 color = GetInput(0);
            // For (0.2, 0.4, 0.6, 1.0) the result is (0.6, 0.2, 0.2, 0.2).
            return color.ZXXX;
        }
    }
}
