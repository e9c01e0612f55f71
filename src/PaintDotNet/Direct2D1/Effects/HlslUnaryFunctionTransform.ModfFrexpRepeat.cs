/*
 * Defines three Direct2D pixel shaders that each read one input pixel, sampled with point
 * filtering, and apply an HLSL decomposition to all four channels. Two use modf to output the
 * integer part or the fractional part, and one uses frexp to output the binary exponent.
 */
#pragma warning disable IDE0060

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using static ComputeSharp.Hlsl;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class HlslUnaryFunctionTransform
{
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.None)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct ModfIntegerPortionShader
        : IPixelShader<ModfIntegerPortionShader>
    {
        static IPixelShaderTransformImpl IPixelShader<ModfIntegerPortionShader>.CreateTransform(in ModfIntegerPortionShader shader)
        {
            // Uses the library's default transform for this shader rather than custom rectangle
            // mapping.
            return PixelShaderTransforms.CreateDefault<ModfIntegerPortionShader>(in shader);
        }

        public Float4 Execute()
        {
            // Modf splits each channel into parts that keep the input's sign, so -2.75 gives an
            // integer part of -2 here.
            Modf(D2D.GetInput(0), out Float4 ip);
            return ip;
        }

        /// <summary>
        /// Native code calls this through a function pointer using stdcall; it passes on the
        /// integer result of the effect-creation call.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<ModfIntegerPortionShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct ModfFractionalPortionShader
        : IPixelShader<ModfFractionalPortionShader>
    {
        static IPixelShaderTransformImpl IPixelShader<ModfFractionalPortionShader>.CreateTransform(in ModfFractionalPortionShader shader)
        {
            return PixelShaderTransforms.CreateDefault<ModfFractionalPortionShader>(in shader);
        }

        public Float4 Execute()
        {
            // The return value is the fractional part, so -2.75 becomes -0.75; the integer part is
            // discarded.
            return Modf(D2D.GetInput(0), out Float4 _);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct FrexpExponentPortionShader
        : IPixelShader<FrexpExponentPortionShader>
    {
        public Float4 Execute()
        {
            // Frexp writes x as mantissa times 2^exp, so 8.0 becomes 0.5 × 2^4, giving 4 here.
            Frexp(D2D.GetInput(0), out Float4 exp);
            return exp;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<FrexpExponentPortionShader>(effectImpl);
        }
    }
}
