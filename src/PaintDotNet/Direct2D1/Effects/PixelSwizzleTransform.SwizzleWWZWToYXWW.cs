/*
 * Defines three single-input Direct2D pixel shaders that reorder each pixel's channels, as XXWW,
 * YXWW and WWZW. Each one reads its input at the output position with point filtering and trivial
 * sampling, and returns the swizzled Float4. Each also has a native stdcall factory that creates
 * the Direct2D effect for that shader type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Descriptors;
using ComputeSharp.D2D1.Effects;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class PixelSwizzleTransform
{
    /// <summary>
    /// The shader for the XXWW component-wise swizzle operation.
    /// </summary>
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXXWWShader : IPixelShader<SwizzleXXWWShader>
    {
        /// <summary>
        /// No custom rectangle mapping is defined; the library's default transform is used, so the
        /// effect needs no per-shader transform state.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXXWWShader>.CreateTransform(in SwizzleXXWWShader shader)
            => PixelShaderTransforms.CreateDefault(shader);

        /// <inheritdoc/>
        public Float4 Execute() => D2D.GetInput(0).XXWW;

        /// <summary>
        /// This can only be called from native code through a function pointer. It writes the new
        /// effect through effectImpl and returns the status code that CreateEffectUnsafe reports.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSwizzleXXWWEffect(void** effectImpl)
            => D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXXWWShader>(effectImpl);
    }

    /// <summary>
    /// The shader for the YXWW component-wise swizzle operation.
    /// </summary>
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYXWWShader : IPixelShader<SwizzleYXWWShader>
    {
        /// <summary>
        /// YXWW swaps the first two channels and copies alpha into the last two, dropping Z; an
        /// input of (0.2, 0.4, 0.6, 1.0) becomes (0.4, 0.2, 1.0, 1.0).
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYXWWShader>.CreateTransform(in SwizzleYXWWShader shader)
            => PixelShaderTransforms.CreateDefault(shader);

        /// <inheritdoc/>
        public Float4 Execute() => D2D.GetInput(0).YXWW;

        /// <summary>
        /// Its signature matches the XXWW factory, so native code can register both the same way.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSwizzleYXWWEffect(void** effectImpl)
            => D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYXWWShader>(effectImpl);
    }

    /// <summary>
    /// The shader for the WWZW component-wise swizzle operation.
    /// </summary>
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWWZWShader : IPixelShader<SwizzleWWZWShader>
    {
        /// <summary>
        /// WWZW puts alpha in the first, second and fourth channels and keeps Z third; an input of
        /// (0.2, 0.4, 0.6, 1.0) becomes (1.0, 1.0, 0.6, 1.0).
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleWWZWShader>.CreateTransform(in SwizzleWWZWShader shader)
            => PixelShaderTransforms.CreateDefault(shader);

        /// <inheritdoc/>
        public Float4 Execute() => D2D.GetInput(0).WWZW;

        /// <summary>
        /// This factory is bound to SwizzleWWZWShader through the generic argument, so it creates
        /// only this swizzle.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSwizzleWWZWEffect(void** effectImpl)
            => D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleWWZWShader>(effectImpl);
    }
}
