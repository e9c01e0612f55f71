/*
 * Defines three single-input Direct2D pixel shaders as C# structs for ComputeSharp's D2D1 layer.
 * Each shader reads input 0 with point filtering and returns one Float4 per output pixel. The two
 * DerivativeOfDy variants differ only in the Hlsl helper they call and in the transform hook.
 * ExpShader applies an exponent instead.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class HlslUnaryFunctionTransform
{
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct DerivativeOfDyHighPrecisionShader
        : IPixelShader<DerivativeOfDyHighPrecisionShader>, IPixelShader, ID2D1PixelShader
    {
        /// <summary>
        /// Runs once per output pixel. Because input 0 is declared simple, D2D.GetInput(0) reads
        /// the input at this same pixel position.
        /// </summary>
        public Float4 Execute()
        {
            return Hlsl.DerivativeOfDyHighPrecision(D2D.GetInput(0));
        }

        /// <summary>
        /// Stdcall entry point matching Direct2D's effect factory shape, so native code can call it
        /// through a function pointer. The new effect is written through effectImpl, and the int is
        /// the HRESULT from CreateEffectUnsafe.
        /// </summary>
        [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        internal static unsafe int CreateHighPrecisionEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<DerivativeOfDyHighPrecisionShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct DerivativeOfDyLowPrecisionShader
        : IPixelShader<DerivativeOfDyLowPrecisionShader>, IPixelShader, ID2D1PixelShader
    {
        /// <summary>
        /// Supplies the default transform for this shader; the high-precision struct declares no
        /// such override.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<DerivativeOfDyLowPrecisionShader>.CreateTransform(in DerivativeOfDyLowPrecisionShader shader)
        {
            return PixelShaderTransforms.CreateDefault<DerivativeOfDyLowPrecisionShader>(in shader);
        }

        public Float4 Execute()
        {
            return Hlsl.DerivativeOfDyLowPrecision(D2D.GetInput(0));
        }

        /// <summary>
        /// Same factory shape as the high-precision one, but it builds the low-precision shader.
        /// </summary>
        [System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        internal static unsafe int CreateLowPrecisionEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<DerivativeOfDyLowPrecisionShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct ExpShader
        : IPixelShader<ExpShader>, IPixelShader, ID2D1PixelShader
    {
        /// <summary>
        /// Unlike the derivative shaders, ExpShader sets no TrivialSampling option and exposes no
        /// native factory.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<ExpShader>.CreateTransform(in ExpShader shader)
        {
            return PixelShaderTransforms.CreateDefault<ExpShader>(in shader);
        }

        /// <summary>
        /// HLSL exp works per component, so each channel x becomes e^x; for example, 0 gives 1 and
        /// 1 gives about 2.718.
        /// </summary>
        public Float4 Execute()
        {
            return Hlsl.Exp(D2D.GetInput(0));
        }
    }
}
