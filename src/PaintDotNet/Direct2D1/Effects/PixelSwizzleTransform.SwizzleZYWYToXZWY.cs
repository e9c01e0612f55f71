/*
 * Defines three single-input Direct2D pixel shaders as nested structs, each with a stdcall entry
 * point that native code calls to create an effect instance. The XZWY and WYWY shaders reorder
 * each input pixel's channels. With point filtering, simple input and trivial sampling, each
 * output pixel reads only the input pixel at its own position.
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
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(0)]
    [D2DGeneratedPixelShaderDescriptor]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    internal readonly partial struct SwizzleXZWYShader : IPixelShader<SwizzleXZWYShader>
    {
        /// <summary>
        /// Supplies the library's default transform, built from this shader value, so Direct2D can
        /// map the shader onto its rendering graph.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXZWYShader>.CreateTransform(in SwizzleXZWYShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleXZWYShader>(in shader);
        }

        public Float4 Execute()
        {
            Float4 rgba = D2D.GetInput(0);
            // Component order is x,y,z,w, so input (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.3, 0.4,
            // 0.2).
            return rgba.XZWY;
        }

        /// <summary>
        /// Native code calls this through a function pointer; it writes the created effect into
        /// effectImpl and returns CreateEffectUnsafe's int status.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXZWYShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(0)]
    [D2DGeneratedPixelShaderDescriptor]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    internal readonly partial struct SwizzleWYWYShader : IPixelShader<SwizzleWYWYShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleWYWYShader>.CreateTransform(in SwizzleWYWYShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleWYWYShader>(in shader);
        }

        public Float4 Execute()
        {
            Float4 rgba = D2D.GetInput(0);
            // Input (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.2, 0.4, 0.2), with w and y each used
            // twice.
            return rgba.WYWY;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleWYWYShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(0)]
    [D2DGeneratedPixelShaderDescriptor]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    internal readonly partial struct SwizzleZYWYShader : IPixelShader<SwizzleZYWYShader>
    {
        /// <summary>
        /// Same stdcall factory pattern as the other shaders, typed to SwizzleZYWYShader.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZYWYShader>(effectImpl);
        }
    }
}
