/*
 * Defines three Direct2D pixel shaders, nested in this transform class, that compute per-pixel
 * power and reflection. PowValueInputShader raises a constant base to an exponent read from its
 * single input. PowValueValueShader uses two constants and has no inputs. ReflectInputInputShader
 * reflects the first input's pixel about the second's. Each shader exposes an unmanaged
 * CreateEffect entry that passes its type to the effect factory.
 */
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryFunctionTransform
    : HlslTransform
{
    [D2DGeneratedPixelShaderDescriptor]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputCount(1)]
    [AutoConstructor]
    internal readonly partial struct PowValueInputShader
        : IValue1Shader<PowValueInputShader>
    {
        private readonly Float4 value1;

        /// <summary>
        /// Lets generic code that only knows the IValue1Shader interface build this shader from one
        /// constant.
        /// </summary>
        static PowValueInputShader IValue1Shader<PowValueInputShader>.Create(Float4 value1)
        {
            return new(value1);
        }

        public Float4 Execute()
        {
            // Abs keeps the base non-negative, since HLSL pow is undefined for negative bases; a
            // base of -2 with input exponent 3 gives 8, not -8.
            return Hlsl.Pow(Hlsl.Abs(value1), D2D.GetInput(0));
        }

        /// <summary>
        /// The stdcall calling convention lets native Direct2D call this method as a factory
        /// function pointer; the returned int is the factory's result code.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<PowValueInputShader>(effectImpl);
        }
    }

    [D2DGeneratedPixelShaderDescriptor]
    [D2DInputCount(0)]
    [AutoConstructor]
    internal readonly partial struct PowValueValueShader
         : IValue1Value2Shader<PowValueValueShader>
    {
        private readonly Float4 value1;
        private readonly Float4 value2;

        static PowValueValueShader IValue1Value2Shader<PowValueValueShader>.Create(Float4 value1, Float4 value2)
        {
            return new(value1, value2);
        }

        /// <summary>
        /// Execute reads only the two fields, so every output pixel is the same constant.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<PowValueValueShader>.CreateTransform(in PowValueValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Works per component, so value1 (-3, 2, 1, 1) with value2 (2, 3, 5, 1) yields (9, 8,
            // 1, 1).
            return Hlsl.Pow(Hlsl.Abs(value1), value2);
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<PowValueValueShader>(effectImpl);
        }
    }

    [D2DGeneratedPixelShaderDescriptor]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DInputCount(2)]
    [D2DPixelOptions(D2D1PixelOptions.Trivial)]
    internal readonly partial struct ReflectInputInputShader
         : IPixelShader<ReflectInputInputShader>
    {
        static IPixelShaderTransformImpl IPixelShader<ReflectInputInputShader>.CreateTransform(in ReflectInputInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Reflect computes i - 2*dot(n, i)*n over all four channels, alpha included.
            return Hlsl.Reflect(D2D.GetInput(0), D2D.GetInput(1));
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<ReflectInputInputShader>(effectImpl);
        }
    }
}
