/*
 * Defines Direct2D pixel shaders that compute ldexp, either of a constant with the sampled input
 * or of two constants, and a per-channel maximum of two inputs. Generic code builds the ldexp
 * shaders from Float4 constants through their static Create methods. Every shader gets the default
 * pixel-shader transform. The two ldexp shaders also expose a stdcall factory that native code
 * calls to create the effect.
 */
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

using static ComputeSharp.Hlsl;

namespace PaintDotNet.Direct2D1.Effects;

partial class HlslBinaryFunctionTransform
{
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [AutoConstructor]
    internal readonly partial struct LdexpValueInputShader
        : IValue1Shader<LdexpValueInputShader>
    {
        /// <summary>
        /// Mantissa applied to every pixel; the sampled input supplies the exponent.
        /// </summary>
        private readonly Float4 value1;

        static LdexpValueInputShader IValue1Shader<LdexpValueInputShader>.Create(Float4 value1)
            => new(value1);

        static IPixelShaderTransformImpl IPixelShader<LdexpValueInputShader>.CreateTransform(in LdexpValueInputShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        /// <summary>
        /// Computes value1 * 2^input per channel; value1 = 3 with input 2 gives 3 * 4 = 12.
        /// </summary>
        public Float4 Execute() => Ldexp(this.value1, D2D.GetInput(0));

        /// <summary>
        /// Callable from native code as an effect factory; returns the int result of creating the
        /// effect into effectImpl.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateLdexpValueInputEffect(void** effectImpl)
            => D2D1PixelShaderEffect.CreateEffectUnsafe<LdexpValueInputShader>(effectImpl);
    }

    [D2DInputCount(0)]
    [AutoConstructor]
    internal readonly partial struct LdexpValueValueShader
        : IValue1Value2Shader<LdexpValueValueShader>
    {
        private readonly Float4 value1;
        private readonly Float4 value2;

        static LdexpValueValueShader IValue1Value2Shader<LdexpValueValueShader>.Create(Float4 value1, Float4 value2)
            => new(value1, value2);

        static IPixelShaderTransformImpl IPixelShader<LdexpValueValueShader>.CreateTransform(in LdexpValueValueShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        /// <summary>
        /// With no inputs, every output pixel holds the same value, e.g. 1.5 * 2^3 = 12.
        /// </summary>
        public Float4 Execute() => Ldexp(this.value1, this.value2);

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateLdexpValueValueEffect(void** effectImpl)
            => D2D1PixelShaderEffect.CreateEffectUnsafe<LdexpValueValueShader>(effectImpl);
    }

    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    internal readonly partial struct MaxInputInputShader : IPixelShader<MaxInputInputShader>
    {
        static IPixelShaderTransformImpl IPixelShader<MaxInputInputShader>.CreateTransform(in MaxInputInputShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        /// <summary>
        /// Takes the larger value per channel, e.g. (0.2, 0.8) and (0.5, 0.1) give (0.5, 0.8).
        /// </summary>
        public Float4 Execute() => Max(D2D.GetInput(0), D2D.GetInput(1));
    }
}
