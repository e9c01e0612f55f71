/*
 * Defines three Direct2D pixel shaders that apply HLSL reflect and differ only in where the
 * incident vector and the normal come from: both from constant Float4 fields, a constant incident
 * vector with the input pixel as normal, or the input pixel as incident vector with a constant
 * normal. Each struct is built through a static Create on its value interface, and CreateTransform
 * hands it to the default pixel shader transform. The two shaders that read an input also expose a
 * stdcall factory that native Direct2D code can call to instantiate them as effects.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryFunctionTransform : HlslTransform
{
    [D2DInputCount(0)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct ReflectValueValueShader
        : IValue1Value2Shader<ReflectValueValueShader>
    {
        private readonly Float4 value1;
        private readonly Float4 value2;

        static ReflectValueValueShader IValue1Value2Shader<ReflectValueValueShader>.Create(
            Float4 value1,
            Float4 value2)
        {
            return new(value1, value2);
        }

        static IPixelShaderTransformImpl IPixelShader<ReflectValueValueShader>.CreateTransform(
            in ReflectValueValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Hlsl.Reflect(i, n) computes i - 2*dot(i, n)*n over all four components; for i =
            // (1,-1,0,0) and n = (0,1,0,0), dot is -1, giving (1,1,0,0). The result is a true
            // mirror image only when n has unit length.
            return Hlsl.Reflect(value1, value2);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct ReflectValueInputShader
        : IValue1Shader<ReflectValueInputShader>
    {
        private readonly Float4 value1;

        static ReflectValueInputShader IValue1Shader<ReflectValueInputShader>.Create(
            Float4 value1)
        {
            return new(value1);
        }

        static IPixelShaderTransformImpl IPixelShader<ReflectValueInputShader>.CreateTransform(
            in ReflectValueInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // The input is declared simple with point filtering, so this reads the pixel at the
            // current position without interpolation.
            Float4 input = D2D.GetInput(0);
            // The constant is the incident vector and the sampled pixel is the normal, so the
            // argument order decides which operand gets mirrored.
            return Hlsl.Reflect(value1, input);
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateReflectValueInputEffect(void** effectImpl)
        {
            // The int returned to the native caller is the status code from creating the effect
            // into the effectImpl slot.
            return D2D1PixelShaderEffect.CreateEffectUnsafe<ReflectValueInputShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct ReflectInputValueShader
        : IValue2Shader<ReflectInputValueShader>
    {
        private readonly Float4 value2;

        static ReflectInputValueShader IValue2Shader<ReflectInputValueShader>.Create(
            Float4 value2)
        {
            return new(value2);
        }

        static IPixelShaderTransformImpl IPixelShader<ReflectInputValueShader>.CreateTransform(
            in ReflectInputValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            Float4 input = D2D.GetInput(0);
            // Here the pixel is the operand that gets mirrored, about the constant value2.
            return Hlsl.Reflect(input, value2);
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateReflectInputEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<ReflectInputValueShader>(effectImpl);
        }
    }
}
