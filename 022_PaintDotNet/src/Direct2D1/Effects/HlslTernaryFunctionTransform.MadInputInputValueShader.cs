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
    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [AutoConstructor]
    internal readonly partial struct MadInputInputValueShader
        : IValue3Shader<MadInputInputValueShader>
    {
        /// <summary>
        /// Produces each output pixel from the two input pixels at the same position, plus one
        /// constant.
        /// </summary>
        public Float4 Execute()
        {
            // Per channel, alpha included: input0 × input1 + value3. For example, 0.5 × 0.4 + 0.1
            // = 0.3.
            return Hlsl.Mad(D2D.GetInput(0), D2D.GetInput(1), value3);
        }

        /// <summary>
        /// Direct2D calls this through a stdcall function pointer when it creates the effect.
        /// Managed code cannot call it directly.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffectNative(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<MadInputInputValueShader>(effectImpl);
        }
    }
}
