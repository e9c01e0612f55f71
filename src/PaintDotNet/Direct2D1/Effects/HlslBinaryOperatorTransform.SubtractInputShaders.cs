/*
 * Defines Direct2D pixel shaders, built with ComputeSharp.D2D1, that subtract per pixel either a
 * second image or a constant float4 from the first input, and stdcall entry points through which
 * Direct2D creates effects from these shader types. Attributes fix input counts, point sampling
 * and compile options, and the generated descriptor supplies the compiled shader. Each transform
 * comes from PixelShaderTransforms.CreateDefault.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryOperatorTransform
    : HlslTransform
{
#pragma warning disable IL2026
    internal readonly partial struct AddValueValueShader
        : IValue1Value2Shader<AddValueValueShader>
    {
        /// <summary>
        /// Marked UnmanagedCallersOnly with stdcall so native code can call it through a function
        /// pointer as an effect factory; the int result is the HRESULT from CreateEffectUnsafe, and
        /// the effect is written through effectImpl.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<AddValueValueShader>(effectImpl);
        }
    }

    /// <summary>
    /// Point filtering avoids interpolating between texels, and trivial sampling lets each input be
    /// read only at the output pixel's own position.
    /// </summary>
    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DCompileOptions(
        D2D1CompileOptions.EnableLinking
        | D2D1CompileOptions.OptimizationLevel3
        | D2D1CompileOptions.PackMatrixRowMajor
    )]
#pragma warning disable IL2026
    internal readonly partial struct SubtractInputInputShader
        : IPixelShader<SubtractInputInputShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SubtractInputInputShader>.CreateTransform(in SubtractInputInputShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public float4 Execute()
        {
            // Subtracts all four channels, alpha included, without clamping: (0.8,0.5,0.2,1) minus
            // (0.3,0.5,0.4,1) gives (0.5,0,-0.2,0).
            return D2D.GetInput(0) - D2D.GetInput(1);
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SubtractInputInputShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    [D2DCompileOptions(
        D2D1CompileOptions.EnableLinking
        | D2D1CompileOptions.OptimizationLevel3
        | D2D1CompileOptions.PackMatrixRowMajor
    )]
#pragma warning disable IL2026
    internal readonly partial struct SubtractInputValueShader
        : IValue2Shader<SubtractInputValueShader>
    {
        /// <summary>
        /// Constant subtracted from every pixel; set once through Create or the generated
        /// constructor.
        /// </summary>
        private readonly float4 value2;

        static SubtractInputValueShader IValue2Shader<SubtractInputValueShader>.Create(float4 value2)
            => new(value2);

        static IPixelShaderTransformImpl IPixelShader<SubtractInputValueShader>.CreateTransform(in SubtractInputValueShader shader)
            => PixelShaderTransforms.CreateDefault(in shader);

        public float4 Execute()
        {
            return D2D.GetInput(0) - this.value2;
        }
    }
}
