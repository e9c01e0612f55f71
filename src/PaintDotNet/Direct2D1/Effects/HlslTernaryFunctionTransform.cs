/*
 * Defines Direct2D pixel shaders, built with ComputeSharp, that apply a three-argument HLSL
 * function to float4 values at each pixel. Each argument comes either from an input image sampled
 * with point filtering or from a constant stored in the shader struct. The Mad shaders take three
 * inputs, or two inputs plus one constant, and SmoothStep takes three constants.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using static ComputeSharp.Hlsl;
using static ComputeSharp.D2D1.D2D;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

partial class HlslTernaryFunctionTransform
{
    /// <summary>
    /// Represents a function that takes three values as parameters.
    /// <br />
    /// float FCN(float v1, float v2, float v3)
    /// </summary>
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
    internal readonly partial struct MadInputInputInputShader
        : IPixelShader<MadInputInputInputShader>
    {
        static IPixelShaderTransformImpl IPixelShader<MadInputInputInputShader>.CreateTransform(in MadInputInputInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Per component this is input0 * input1 + input2, so 0.5 * 0.5 + 0.25 gives 0.5.
            return Mad(GetInput(0), GetInput(1), GetInput(2));
        }

        /// <summary>
        /// UnmanagedCallersOnly with stdcall lets native code call this through a function pointer
        /// as the effect factory; it writes the new effect into effectImpl and returns the
        /// library's integer status.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateMadInputInputInputEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<MadInputInputInputShader>(effectImpl);
        }
    }

    /// <summary>
    /// Represents a function that takes three values as parameters.
    /// <br />
    /// float FCN(float v1, float v2, float v3)
    /// </summary>
    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct MadInputInputValueShader
        : IValue3Shader<MadInputInputValueShader>
    {
        /// <summary>
        /// Constant third operand, the same for every pixel; set through Create.
        /// </summary>
        private readonly Float4 value3;

        /// <summary>
        /// Static factory so generic code constrained to IValue3Shader can build the shader from
        /// the constant alone.
        /// </summary>
        static MadInputInputValueShader IValue3Shader<MadInputInputValueShader>.Create(Float4 value3)
        {
            return new MadInputInputValueShader(value3);
        }

        static IPixelShaderTransformImpl IPixelShader<MadInputInputValueShader>.CreateTransform(in MadInputInputValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            return Mad(GetInput(0), GetInput(1), value3);
        }
    }

    /// <summary>
    /// Represents a function that takes three values as parameters.
    /// <br />
    /// float FCN(float v1, float v2, float v3)
    /// </summary>
    internal readonly partial struct SmoothStepValueValueValueShader
        : IValue1Value2Value3Shader<SmoothStepValueValueValueShader>
    {
        public Float4 Execute()
        {
            // Hermite step, 0 at or below value1 and 1 at or above value2; with edges 0 and 1 and
            // x = 0.25, t*t*(3-2t) gives 0.15625.
            return SmoothStep(value1, value2, value3);
        }

        /// <summary>
        /// Same native factory pattern as the three-input Mad effect, for this shader type.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSmoothStepEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SmoothStepValueValueValueShader>(effectImpl);
        }
    }
}
