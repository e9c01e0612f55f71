/*
 * Defines a one-input Direct2D pixel shader that computes input0 * value2 + value3 for each pixel
 * and channel, using two constant Float4 values. Its single input is a simple input sampled with
 * point filtering. Create takes both constants, CreateTransform returns the default transform, and
 * CreateEffectNative is the native entry point for creating the effect.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslTernaryFunctionTransform
{
    [D2DGeneratedPixelShaderDescriptor]
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [AutoConstructor]
    internal readonly partial struct MadInputValueValueShader
        : IValue2Value3Shader<MadInputValueValueShader>
    {
        private readonly Float4 value2;
        /// <summary>
        /// This constant is added after the multiply. With value2 set to zero, the output equals
        /// value3.
        /// </summary>
        private readonly Float4 value3;

        static MadInputValueValueShader IValue2Value3Shader<MadInputValueValueShader>.Create(Float4 value2, Float4 value3)
        {
            return new MadInputValueValueShader(value2, value3);
        }

        static IPixelShaderTransformImpl IPixelShader<MadInputValueValueShader>.CreateTransform(in MadInputValueValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // For example, an input of 0.5 with value2 0.5 and value3 0.1 gives 0.35 in that
            // channel.
            return Hlsl.Mad(D2D.GetInput(0), value2, value3);
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffectNative(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<MadInputValueValueShader>(effectImpl);
        }
    }
}
