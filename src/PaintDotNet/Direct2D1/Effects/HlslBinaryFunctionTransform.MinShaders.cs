/*
 * Defines three Direct2D pixel shaders that each return the per-channel minimum of two operands:
 * two inputs, a constant and an input, or an input and a constant. Each input is sampled at the
 * current pixel with point filtering. The constant operand is stored in a readonly field, set when
 * the shader is built through the Create method of IValue1Shader or IValue2Shader.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryFunctionTransform
    : HlslTransform
{
    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct MinInputInputShader : IPixelShader<MinInputInputShader>
    {
        public Float4 Execute()
        {
            // Hlsl.Min compares each of the four channels on its own, so Min((1,0,5,2), (3,4,0,2))
            // gives (1,0,0,2).
            return Hlsl.Min(D2D.GetInput(0), D2D.GetInput(1));
        }

        /// <summary>
        /// UnmanagedCallersOnly with stdcall lets native code call this method through a function
        /// pointer, as an effect factory; it writes the new effect into effectImpl and returns the
        /// library's int status.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<MinInputInputShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct MinValueInputShader
        : IValue1Shader<MinValueInputShader>
    {
        /// <summary>
        /// Constant operand passed first to Min; the same value is used at every pixel.
        /// </summary>
        private readonly Float4 value1;

        static MinValueInputShader IValue1Shader<MinValueInputShader>.Create(Float4 value1)
        {
            return new MinValueInputShader(value1);
        }

        static IPixelShaderTransformImpl IPixelShader<MinValueInputShader>.CreateTransform(in MinValueInputShader shader)
        {
            // Uses the library's default pixel shader transform for this shader.
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            return Hlsl.Min(value1, D2D.GetInput(0));
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct MinInputValueShader
        : IValue2Shader<MinInputValueShader>
    {
        /// <summary>
        /// Constant operand passed second to Min, after the sampled input.
        /// </summary>
        private readonly Float4 value2;

        static MinInputValueShader IValue2Shader<MinInputValueShader>.Create(Float4 value2)
        {
            return new MinInputValueShader(value2);
        }

        static IPixelShaderTransformImpl IPixelShader<MinInputValueShader>.CreateTransform(in MinInputValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            return Hlsl.Min(D2D.GetInput(0), value2);
        }

        /// <summary>
        /// Same native factory entry point as in MinInputInputShader, here for this shader type.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<MinInputValueShader>(effectImpl);
        }
    }
}
