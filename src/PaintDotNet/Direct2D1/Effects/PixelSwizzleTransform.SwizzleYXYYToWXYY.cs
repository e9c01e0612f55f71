/*
 * Defines three Direct2D pixel shaders that each read one input pixel and return its four channels
 * in a new order, with no arithmetic. Each struct hands transform creation to the default
 * ComputeSharp transform, and the YXYY and ZXYY shaders also expose a native-callable factory that
 * builds a Direct2D effect around the shader type.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Descriptors;
using ComputeSharp.D2D1.Interop;
using D2D1Filter = ComputeSharp.D2D1.D2D1Filter;

namespace PaintDotNet.Direct2D1.Effects;

#pragma warning disable IDE1006 // Naming Styles

internal static partial class PixelSwizzleTransform
{
    /// <summary>
    /// A typed transform that swizzles a <see cref="Float4"/> as <c>y.x.y.y</c>
    /// </summary>
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYXYYShader : IPixelShader<SwizzleYXYYShader>
    {
        /// <summary>
        /// Direct2D gets the transform through this static interface member, and the shader has no
        /// fields, so the default transform needs only the shader value passed in.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYXYYShader>.CreateTransform(in SwizzleYXYYShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleYXYYShader>(in shader);
        }

        public Float4 Execute()
        {
            // Channels are picked by letter, so an input of (0.1, 0.2, 0.3, 0.4) becomes (0.2,
            // 0.1, 0.2, 0.2); point filtering with trivial sampling ties each output pixel to the
            // input pixel at the same position.
            return D2D.GetInput(0).YXYY;
        }

        /// <summary>
        /// Native code reaches this through a stdcall function pointer rather than a managed call;
        /// it writes the new effect into effectImpl and returns the status code from
        /// CreateEffectUnsafe.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateYXYYEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYXYYShader>(effectImpl);
        }
    }

    /// <summary>
    /// A typed transform that swizzles a <see cref="Float4"/> as <c>z.x.y.y</c>
    /// </summary>
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZXYYShader : IPixelShader<SwizzleZXYYShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleZXYYShader>.CreateTransform(in SwizzleZXYYShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleZXYYShader>(in shader);
        }

        public Float4 Execute()
        {
            // For ZXYY, (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.1, 0.2, 0.2).
            return D2D.GetInput(0).ZXYY;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateZXYYEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZXYYShader>(effectImpl);
        }
    }

    /// <summary>
    /// A typed transform that swizzles a <see cref="Float4"/> as <c>w.x.y.y</c>
    /// </summary>
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWXYYShader : IPixelShader<SwizzleWXYYShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleWXYYShader>.CreateTransform(in SwizzleWXYYShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleWXYYShader>(in shader);
        }

        public Float4 Execute()
        {
            // Alpha moves to the first channel, so (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.1, 0.2,
            // 0.2).
            return D2D.GetInput(0).WXYY;
        }
    }
}
