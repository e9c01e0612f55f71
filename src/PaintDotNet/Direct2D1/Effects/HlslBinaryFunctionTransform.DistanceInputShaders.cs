/*
 * Defines Direct2D pixel shaders for a binary-function transform that compute the Euclidean
 * distance between two pixels and write it to every output channel. One variant takes two sampled
 * inputs and the other takes one input plus a constant Float4 given at creation. Both sample with
 * point filtering, so each pixel is compared only with the pixel at the same position.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryFunctionTransform
    : HlslTransform
{
    internal readonly partial struct StepValueValueShader : IValue1Value2Shader<StepValueValueShader>
    {
        /// <summary>
        /// Marked callable from native code with stdcall, so this method can be handed out as a
        /// function pointer that creates the effect and writes it through effectImpl.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        internal static unsafe int CreateStepValueValueEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<StepValueValueShader>(effectImpl);
        }
    }

    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct DistanceInputInputShader : IPixelShader<DistanceInputInputShader>
    {
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        internal static unsafe int CreateDistanceInputInputEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<DistanceInputInputShader>(effectImpl);
        }

        static IPixelShaderTransformImpl IPixelShader<DistanceInputInputShader>.CreateTransform(in DistanceInputInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            Float4 input0 = D2D.GetInput(0);
            Float4 input1 = D2D.GetInput(1);
            // Distance covers all four channels, alpha included, and the scalar cast fills every
            // channel: (1,0,0,0) against (0,0,0,0) gives 1, so the output is (1,1,1,1).
            return (Float4)Hlsl.Distance(input0, input1);
        }
    }

    [AutoConstructor]
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct DistanceInputValueShader : IValue2Shader<DistanceInputValueShader>
    {
        /// <summary>
        /// The constant becomes the second distance operand, which is the same slot that input 1
        /// fills in the two-input shader.
        /// </summary>
        static DistanceInputValueShader IValue2Shader<DistanceInputValueShader>.Create(Float4 value2)
        {
            return new DistanceInputValueShader(value2);
        }

        static IPixelShaderTransformImpl IPixelShader<DistanceInputValueShader>.CreateTransform(in DistanceInputValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        /// <summary>
        /// Stored per shader instance and set by the generated constructor.
        /// </summary>
        private readonly Float4 value2;

        public Float4 Execute()
        {
            Float4 input0 = D2D.GetInput(0);
            Float4 value2 = this.value2;
            return (Float4)Hlsl.Distance(input0, value2);
        }
    }
}
