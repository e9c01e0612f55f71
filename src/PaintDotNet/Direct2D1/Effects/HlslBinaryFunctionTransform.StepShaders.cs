/*
 * Step shaders output 1 or 0 per channel through HLSL step(edge, x), which is 1 where x >= edge.
 * StepValueValueShader compares two constants and has no input, while StepValueInputShader tests
 * each texel of input 0 against a constant edge. The UnmanagedCallersOnly stdcall methods are
 * native factories that Direct2D calls to create each effect. They pass effectImpl straight to
 * D2D1PixelShaderEffect.CreateEffectUnsafe for the matching shader type.
 */
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Windows;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryFunctionTransform
    : HlslTransform
{
    #region Effect Definitions

    [D2DInputCount(0)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct StepValueValueShader
        : IValue1Value2Shader<StepValueValueShader>
    {
        /// <summary>
        /// Edge of the step. Equality counts as passing, so a value2 channel equal to this one
        /// gives 1.
        /// </summary>
        private readonly Float4 value1;
        private readonly Float4 value2;

        /// <summary>
        /// Create passes value1 and then value2 to the constructor, so swapping the arguments
        /// reverses the comparison.
        /// </summary>
        static StepValueValueShader IValue1Value2Shader<StepValueValueShader>.Create(Float4 value1, Float4 value2)
        {
            return new(value1, value2);
        }

        static IPixelShaderTransformImpl IPixelShader<StepValueValueShader>.CreateTransform(
            in StepValueValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        /// <summary>
        /// Example: value1 (0.5, 0.5, 0.5, 0.5) and value2 (0.7, 0.2, 0.5, 1) give (1, 0, 1, 1).
        /// </summary>
        public Float4 Execute()
        {
            // With no input, every pixel gets the same result: 1 per channel where value2 >=
            // value1.
            return Hlsl.Step(this.value1, this.value2);
        }
    }

    internal readonly partial struct StepInputValueShader
        : IValue2Shader<StepInputValueShader>
    {
        /// <summary>
        /// Native stdcall entry point, so it must not throw into managed callers. The int result is
        /// passed straight back to Direct2D.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateStepInputValueEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<StepInputValueShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct StepValueInputShader
        : IValue1Shader<StepValueInputShader>
    {
        /// <summary>
        /// Per-channel threshold that every texel of input 0 is tested against.
        /// </summary>
        private readonly Float4 value1;

        static StepValueInputShader IValue1Shader<StepValueInputShader>.Create(Float4 value1)
        {
            return new(value1);
        }

        static IPixelShaderTransformImpl IPixelShader<StepValueInputShader>.CreateTransform(
            in StepValueInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            Float4 value = this.value1;
            Float4 texel = D2D.GetInput(0);
            // Operands are reversed from StepInputValueShader: 1 where texel >= value. Example:
            // value 0.5, texel 0.3 gives 0; texel 0.5 gives 1.
            return Hlsl.Step(value, texel);
        }

        /// <summary>
        /// Native factory for StepValueInputShader, following the same stdcall pattern as
        /// CreateStepInputValueEffect.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateStepValueInputEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<StepValueInputShader>(effectImpl);
        }
    }

    #endregion
}
