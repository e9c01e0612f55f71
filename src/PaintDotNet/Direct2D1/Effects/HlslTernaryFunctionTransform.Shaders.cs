/*
 * Defines Direct2D pixel shaders, built with ComputeSharp.D2D1, that apply three-operand HLSL
 * functions to each pixel: a multiply-add, and faceforward over three inputs. Each shader's
 * CreateTransform supplies the default pixel-shader transform. The stdcall entry points let native
 * code create a Direct2D effect for one shader type through
 * D2D1PixelShaderEffect.CreateEffectUnsafe.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

using static ComputeSharp.Hlsl;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslTernaryFunctionTransform
{
    // mad(value1, value2, in1)
    internal readonly partial struct MadValueValueInputShader
        : IValue1Value2Shader<MadValueValueInputShader>
    {
        /// <summary>
        /// Native code calls this as a stdcall function pointer. The effect is written through
        /// effectImpl, and the int returned by CreateEffectUnsafe is passed straight back as the
        /// status.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateMadValueValueInputEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<MadValueValueInputShader>(effectImpl);
        }
    }

    // mad(value1, value2, value3)
    [D2DInputCount(0)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct MadValueValueValueShader
        : IValue1Value2Value3Shader<MadValueValueValueShader>
    {
        /// <summary>
        /// The constants are fixed at construction. With an input count of zero, every pixel gets
        /// the same output.
        /// </summary>
        private readonly Float4 value1;
        private readonly Float4 value2;
        private readonly Float4 value3;

        /// <summary>
        /// This static interface factory lets generic code build the shader from three values
        /// without naming the concrete type.
        /// </summary>
        static MadValueValueValueShader IValue1Value2Value3Shader<MadValueValueValueShader>.Create(Float4 value1, Float4 value2, Float4 value3)
        {
            return new MadValueValueValueShader(value1, value2, value3);
        }

        static IPixelShaderTransformImpl IPixelShader<MadValueValueValueShader>.CreateTransform(in MadValueValueValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Works per component: value1 * value2 + value3. For example, 2 * 3 + 1 gives 7 in
            // each channel.
            return Mad(value1, value2, value3);
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateMadValueValueValueEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<MadValueValueValueShader>(effectImpl);
        }
    }

    // faceforward(in1, in2, in3)
    [D2DInputCount(3)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(2)]
    [D2DInputDescription(2, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct FaceForwardInputInputInputShader
        : IPixelShader<FaceForwardInputInputInputShader>
    {
        static IPixelShaderTransformImpl IPixelShader<FaceForwardInputInputInputShader>.CreateTransform(in FaceForwardInputInputInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Input 0 comes back with its sign set by the dot product of inputs 1 and 2, taken
            // over all four channels. Simple inputs with point filtering read each input at the
            // current pixel only.
            return FaceForward(D2D.GetInput(0), D2D.GetInput(1), D2D.GetInput(2));
        }
    }
}
