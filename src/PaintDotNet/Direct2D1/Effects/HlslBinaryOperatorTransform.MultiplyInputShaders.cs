/*
 * Defines Direct2D pixel shaders that multiply per pixel: one multiplies two input images, the
 * other multiplies one input by a constant Float4. It also gives the subtract value-value shader
 * an unmanaged factory. The ComputeSharp.D2D1 attributes declare the input counts, point filtering
 * and compile options for generating each shader. The stdcall entry points let native code create
 * effect instances of these shaders.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryOperatorTransform
    : HlslTransform
{
    internal readonly partial struct SubtractValueValueShader
        : IValue1Value2Shader<SubtractValueValueShader>
    {
        /// <summary>
        /// Native-callable factory that creates a Direct2D effect backed by the subtract shader,
        /// writes it through effectImpl, and returns the status int from CreateEffectUnsafe.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSubtractEffect(void** effectImpl)
            => D2D1PixelShaderEffect.CreateEffectUnsafe<SubtractValueValueShader>(effectImpl);
    }

    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DInputCount(2)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.StripReflectionData)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct MultiplyInputInputShader
        : IPixelShader<MultiplyInputInputShader>
    {
        /// <summary>
        /// Supplies the transform through PixelShaderTransforms.CreateDefault instead of a custom
        /// implementation.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<MultiplyInputInputShader>.CreateTransform(in MultiplyInputInputShader shader)
            => PixelShaderTransforms.CreateDefault<MultiplyInputInputShader>(in shader);

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateMultiplyInputEffect(void** effectImpl)
            => D2D1PixelShaderEffect.CreateEffectUnsafe<MultiplyInputInputShader>(effectImpl);

        /// <summary>
        /// Component-wise product of both inputs at the same pixel, alpha included:
        /// (0.5,1,1,1)*(0.5,0.5,0,1) gives (0.25,0.5,0,1).
        /// </summary>
        public Float4 Execute() => D2D.GetInput(0) * D2D.GetInput(1);
    }

    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputCount(1)]
    [D2DCompileOptions(D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.StripReflectionData)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct MultiplyInputValueShader
        : IValue2Shader<MultiplyInputValueShader>,
          IPixelShader<MultiplyInputValueShader>
    {
        /// <summary>
        /// Constant multiplier set only through the constructor reached from Create.
        /// </summary>
        private readonly Float4 value2;

        /// <summary>
        /// Lets generic code build this shader from one Float4; the constructor comes from
        /// AutoConstructor.
        /// </summary>
        static MultiplyInputValueShader IValue2Shader<MultiplyInputValueShader>.Create(Float4 value2)
            => new MultiplyInputValueShader(value2);

        static IPixelShaderTransformImpl IPixelShader<MultiplyInputValueShader>.CreateTransform(in MultiplyInputValueShader shader)
            => PixelShaderTransforms.CreateDefault<MultiplyInputValueShader>(in shader);

        /// <summary>
        /// Nothing here clamps the result: input (0.2,0.4,0.6,1) times value2 (2,2,2,1) gives
        /// (0.4,0.8,1.2,1).
        /// </summary>
        public Float4 Execute() => D2D.GetInput(0) * value2;
    }
}
