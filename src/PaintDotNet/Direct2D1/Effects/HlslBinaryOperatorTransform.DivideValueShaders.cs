/*
 * Defines three Direct2D pixel shaders, built with ComputeSharp.D2D1, each producing one output
 * pixel per position: a constant four-channel value divided by an input pixel, one constant
 * divided by another, and one input pixel taken modulo a second input pixel at the same position.
 * Constants arrive through the static Create methods of the value-shader interfaces and are held
 * in readonly fields that form the shader's constant buffer. Every shader returns a default
 * transform from CreateTransform, and the two value shaders also expose an unmanaged stdcall
 * CreateEffect entry point.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryOperatorTransform
    : HlslTransform
{
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.EnableLinking)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct DivideValueInputShader
        : IValue1Shader<DivideValueInputShader>
    {
        /// <summary>
        /// The dividend, applied to each of the four channels independently.
        /// </summary>
        private readonly Float4 value1;

        static DivideValueInputShader IValue1Shader<DivideValueInputShader>.Create(Float4 value1)
        {
            return new DivideValueInputShader(value1);
        }

        static IPixelShaderTransformImpl IPixelShader<DivideValueInputShader>.CreateTransform(in DivideValueInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Division is channelwise, so value1 (2,4,6,8) over an input pixel (1,2,3,4) gives
            // (2,2,2,2). D2DInputSimple with point filtering means the input is read only at the
            // output pixel's own position, with no neighbours sampled.
            return value1 / D2D.GetInput(0);
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            // Called through an unmanaged function pointer; it returns an HRESULT and writes the
            // new effect object through effectImpl.
            return D2D1PixelShaderEffect.CreateEffectUnsafe<DivideValueInputShader>(effectImpl);
        }
    }

    [D2DInputCount(0)]
    [D2DCompileOptions(D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.EnableLinking)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct DivideValueValueShader
        : IValue1Value2Shader<DivideValueValueShader>
    {
        private readonly Float4 value1;
        private readonly Float4 value2;

        static DivideValueValueShader IValue1Value2Shader<DivideValueValueShader>.Create(Float4 value1, Float4 value2)
        {
            return new DivideValueValueShader(value1, value2);
        }

        static IPixelShaderTransformImpl IPixelShader<DivideValueValueShader>.CreateTransform(in DivideValueValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // With no inputs every pixel gets the same constant, e.g. (1,1,1,1) / (2,4,4,8) =
            // (0.5,0.25,0.25,0.125).
            return value1 / value2;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<DivideValueValueShader>(effectImpl);
        }
    }

    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DCompileOptions(D2D1CompileOptions.PackMatrixRowMajor | D2D1CompileOptions.OptimizationLevel3 | D2D1CompileOptions.EnableLinking)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct ModulusInputInputShader
        : IPixelShader<ModulusInputInputShader>
    {
        static IPixelShaderTransformImpl IPixelShader<ModulusInputInputShader>.CreateTransform(in ModulusInputInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Channelwise remainder of two pixels read at the same position, e.g. 7 % 3 = 1 in
            // each channel.
            return D2D.GetInput(0) % D2D.GetInput(1);
        }
    }
}
