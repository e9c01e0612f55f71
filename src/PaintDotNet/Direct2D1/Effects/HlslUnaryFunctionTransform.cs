/*
 * Defines Direct2D pixel shaders that each apply one inverse trigonometric function to every
 * channel of a single input image, plus stdcall factory entry points that native Direct2D can call
 * to create an effect instance around each shader. Asin and Atan build their transform with the
 * default pixel-shader transform, and their attributes declare one simple input sampled with point
 * filtering.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class HlslUnaryFunctionTransform
{
    internal readonly partial struct AcosShader
        : IPixelShader<AcosShader>
    {
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateAcosEffect(void** effectImpl)
        {
            // Native code calls this through a function pointer; the created effect is written
            // through effectImpl and the returned status code is passed back unchanged.
            return D2D1PixelShaderEffect.CreateEffectUnsafe<AcosShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct AsinShader
        : IPixelShader<AsinShader>
    {
        static IPixelShaderTransformImpl IPixelShader<AsinShader>.CreateTransform(in AsinShader shader)
        {
            return PixelShaderTransforms.CreateDefault<AsinShader>(in shader);
        }

        public Float4 Execute()
        {
            // Applies asin to all four components, alpha included, so any input component outside
            // [-1, 1] produces NaN.
            return Hlsl.Asin(D2D.GetInput(0));
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateAsinEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<AsinShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct AtanShader
        : IPixelShader<AtanShader>
    {
        static IPixelShaderTransformImpl IPixelShader<AtanShader>.CreateTransform(in AtanShader shader)
        {
            return PixelShaderTransforms.CreateDefault<AtanShader>(in shader);
        }

        public Float4 Execute()
        {
            // Atan accepts any input; each component maps into the open range (-π/2, π/2).
            return Hlsl.Atan(D2D.GetInput(0));
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateAtanEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<AtanShader>(effectImpl);
        }
    }
}
