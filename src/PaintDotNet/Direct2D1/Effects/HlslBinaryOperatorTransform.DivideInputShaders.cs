/*
 * Defines Direct2D pixel shaders, built with ComputeSharp, that divide each pixel of one input
 * channel by channel, either by a constant Float4 or by the pixel at the same position in a second
 * input. Each struct also exposes a stdcall CreateEffect entry point for native code, and the
 * multiply shader gets the same entry point here.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp.D2D1.Interop;
using ComputeSharp;
using ComputeSharp.D2D1;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryOperatorTransform
    : HlslTransform
{
    [AutoConstructor]
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.Default | D2D1CompileOptions.EnableLinking)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct DivideInputValueShader
        : IValue2Shader<DivideInputValueShader>
    {
        /// <summary>
        /// Divisor for all four channels; e.g. pixel (0.5, 0.2, 1, 1) with value2 (2, 2, 2, 1)
        /// gives (0.25, 0.1, 0.5, 1).
        /// </summary>
        private readonly Float4 value2;

        /// <summary>
        /// Lets generic code build the shader from just a Float4, without knowing the concrete
        /// type.
        /// </summary>
        static DivideInputValueShader IValue2Shader<DivideInputValueShader>.Create(Float4 value2) => new(value2);

        static IPixelShaderTransformImpl IPixelShader<DivideInputValueShader>.CreateTransform(in DivideInputValueShader shader) => PixelShaderTransforms.CreateDefault(in shader);

        public Float4 Execute() => D2D.GetInput(0) / value2;

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl) => D2D1PixelShaderEffect.CreateEffectUnsafe<DivideInputValueShader>(effectImpl);
    }

    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.Default | D2D1CompileOptions.EnableLinking)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct DivideInputInputShader
        : IPixelShader<DivideInputInputShader>
    {
        static IPixelShaderTransformImpl IPixelShader<DivideInputInputShader>.CreateTransform(in DivideInputInputShader shader) => PixelShaderTransforms.CreateDefault(in shader);

        /// <summary>
        /// Both inputs are simple, so each output pixel divides the two pixels at the same
        /// coordinate.
        /// </summary>
        public Float4 Execute() => D2D.GetInput(0) / D2D.GetInput(1);

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl) => D2D1PixelShaderEffect.CreateEffectUnsafe<DivideInputInputShader>(effectImpl);
    }

    internal readonly partial struct MultiplyValueValueShader
        : IValue1Value2Shader<MultiplyValueValueShader>
    {
        /// <summary>
        /// Native callers pass a pointer that receives the effect implementation; the int result
        /// comes from CreateEffectUnsafe.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl) => D2D1PixelShaderEffect.CreateEffectUnsafe<MultiplyValueValueShader>(effectImpl);
    }
}
