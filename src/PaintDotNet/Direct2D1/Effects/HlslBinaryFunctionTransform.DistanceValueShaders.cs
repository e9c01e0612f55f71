/*
 * Direct2D pixel shaders whose output is the HLSL distance, the length of the difference of two
 * Float4 values across all four channels, alpha included. One shader compares two constants and
 * another compares a constant with the input pixel. Shaders are built through static interface
 * factories, and the unmanaged entry points let Direct2D create the matching effect.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Numerics;

namespace PaintDotNet.Direct2D1.Effects;

internal sealed partial class HlslBinaryFunctionTransform
    : HlslTransform
{
    [D2DInputCount(0)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct DistanceValueValueShader
        : IValue1Value2Shader<DistanceValueValueShader>
    {
        /// <summary>
        /// Example: value1 (0,0,0,0) and value2 (1,1,1,1) give sqrt(4) = 2.
        /// </summary>
        private readonly Float4 value1;
        private readonly Float4 value2;

        /// <summary>
        /// Reached only through the interface, so generic code can build the shader from two
        /// constants without naming the type.
        /// </summary>
        static DistanceValueValueShader IValue1Value2Shader<DistanceValueValueShader>.Create(Float4 value1, Float4 value2)
        {
            return new DistanceValueValueShader(value1, value2);
        }

        /// <summary>
        /// Uses the default transform, with no custom input or output rectangle mapping.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<DistanceValueValueShader>.CreateTransform(in DistanceValueValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault<DistanceValueValueShader>(in shader);
        }

        public Float4 Execute()
        {
            return Hlsl.Distance(value1, value2);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct DistanceValueInputShader
        : IValue1Shader<DistanceValueInputShader>
    {
        private readonly Float4 value1;

        static DistanceValueInputShader IValue1Shader<DistanceValueInputShader>.Create(Float4 value1)
        {
            return new DistanceValueInputShader(value1);
        }

        static IPixelShaderTransformImpl IPixelShader<DistanceValueInputShader>.CreateTransform(in DistanceValueInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault<DistanceValueInputShader>(in shader);
        }

        /// <summary>
        /// Distance is symmetric, so this equals the input-first form in DistanceInputValueShader.
        /// </summary>
        public Float4 Execute()
        {
            return Hlsl.Distance(value1, D2D.GetInput(0));
        }

        /// <summary>
        /// A stdcall function that Direct2D calls to create the effect. It writes the new
        /// implementation through effectImpl and returns an HRESULT.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateDistanceValueInputEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<DistanceValueInputShader>(effectImpl);
        }
    }

    internal readonly partial struct DistanceInputValueShader
        : IValue2Shader<DistanceInputValueShader>
    {
        /// <summary>
        /// The same entry point as above, for the input-first shader.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateDistanceInputValueEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<DistanceInputValueShader>(effectImpl);
        }
    }
}
