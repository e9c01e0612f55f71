/*
 * Defines a two-input Direct2D pixel shader that computes input0 * value2 + input1 for each pixel
 * and channel, where value2 is a constant Float4. Both inputs are simple inputs sampled with point
 * filtering. Create builds the shader from the constant, CreateTransform supplies the default
 * transform, and CreateEffectNative lets native code create the effect.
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
    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [AutoConstructor]
    internal readonly partial struct MadInputValueInputShader
        : IValue2Shader<MadInputValueInputShader>
    {
        /// <summary>
        /// This per-instance multiplier is set through Create and applied to every pixel.
        /// </summary>
        private readonly Float4 value2;

        static MadInputValueInputShader IValue2Shader<MadInputValueInputShader>.Create(Float4 value2)
        {
            return new MadInputValueInputShader(value2);
        }

        static IPixelShaderTransformImpl IPixelShader<MadInputValueInputShader>.CreateTransform(in MadInputValueInputShader shader)
        {
            // Simple inputs read only the pixel at the output position, so the default transform
            // needs no custom rectangle mapping.
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Mad works per component. For example, input0 0.5, value2 2 and input1 0.25 give
            // 0.5*2+0.25 = 1.25.
            return Hlsl.Mad(D2D.GetInput(0), value2, D2D.GetInput(1));
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffectNative(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<MadInputValueInputShader>(effectImpl);
        }
    }
}
