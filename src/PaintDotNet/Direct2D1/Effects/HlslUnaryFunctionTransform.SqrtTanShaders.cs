/*
 * Defines three Direct2D pixel shaders that each apply one HLSL math function (sinh, sqrt or tan)
 * to every channel of a single input. Each input is declared simple and point-sampled, so each
 * output pixel depends only on the input pixel at the same position. Each shader's CreateTransform
 * hands the shader to the library's default transform. The sinh and sqrt shaders also expose
 * stdcall factory functions that native code can call to create the effect.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using static ComputeSharp.D2D1.D2D;
using static ComputeSharp.Hlsl;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class HlslUnaryFunctionTransform
{
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SinhShader
        : IPixelShader<SinhShader>, ID2D1PixelShader
    {
        /// <summary>
        /// The default transform suffices because the single simple input needs no custom rectangle
        /// mapping.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SinhShader>.CreateTransform(in SinhShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Alpha is transformed as well: an input of (0, 1, 0, 1) becomes about (0, 1.1752, 0,
            // 1.1752).
            return Sinh(GetInput(0));
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSinhEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SinhShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SqrtShader
        : IPixelShader<SqrtShader>, ID2D1PixelShader
    {
        static IPixelShaderTransformImpl IPixelShader<SqrtShader>.CreateTransform(in SqrtShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Negative components follow HLSL sqrt and give NaN: (0.25, 4, -1, 1) yields (0.5, 2,
            // NaN, 1).
            return Sqrt(GetInput(0));
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSqrtEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SqrtShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct TanShader
        : IPixelShader<TanShader>, ID2D1PixelShader
    {
        static IPixelShaderTransformImpl IPixelShader<TanShader>.CreateTransform(in TanShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Results grow without bound near odd multiples of pi/2, so a component near 1.5708
            // produces a very large value.
            return Tan(GetInput(0));
        }
    }
}
