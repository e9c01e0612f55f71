/*
 * Defines Direct2D pixel shaders that compute per-channel atan2 and fmod for the binary function
 * transform. Atan2ValueValueShader combines two constant values, FmodInputValueShader divides
 * input 0 by a constant, and FmodInputInputShader divides input 0 by input 1, each input sampled
 * with point filtering. The UnmanagedCallersOnly methods are native entry points that build the
 * effect through D2D1PixelShaderEffect.CreateEffectUnsafe.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

/// <summary>
/// A simple transform that applies an HLSL binary function.
/// </summary>
internal sealed partial class HlslBinaryFunctionTransform
    : HlslTransform
{
    internal readonly partial struct Atan2ValueValueShader
    : IValue1Value2Shader<Atan2ValueValueShader>
    {
        public Float4 Execute()
        {
            // Atan2 works on each of the four channels separately, giving an angle between -pi and
            // pi per channel.
            return Hlsl.Atan2(value1, value2);
        }

        /// <summary>
        /// Native code calls this through a stdcall function pointer; the new effect is written
        /// through effectImpl and the int status code is passed back unchanged.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateAtan2ValueValueEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<Atan2ValueValueShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    [AutoConstructor]
    internal readonly partial struct FmodInputValueShader
    : IValue2Shader<FmodInputValueShader>
    {
        /// <summary>
        /// Divisor used for every pixel, set once through the interface Create method.
        /// </summary>
        private readonly Float4 value2;

        static FmodInputValueShader IValue2Shader<FmodInputValueShader>.Create(Float4 value2)
        {
            return new FmodInputValueShader(value2);
        }

        static IPixelShaderTransformImpl IPixelShader<FmodInputValueShader>.CreateTransform(in FmodInputValueShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Fmod keeps the sign of the input, so fmod(-0.5, 0.2) gives -0.1 and fmod(0.7, 0.2)
            // gives 0.1, alpha included.
            return Hlsl.Fmod(D2D.GetInput(0), value2);
        }
    }

    [D2DInputCount(2)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DInputSimple(1)]
    [D2DInputDescription(1, D2D1Filter.MinMagMipPoint)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct FmodInputInputShader : IPixelShader<FmodInputInputShader>
    {
        static IPixelShaderTransformImpl IPixelShader<FmodInputInputShader>.CreateTransform(in FmodInputInputShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Both inputs are simple inputs read at the same pixel, so input 1 gives a separate
            // divisor for each pixel.
            return Hlsl.Fmod(D2D.GetInput(0), D2D.GetInput(1));
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateFmodInputInputEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<FmodInputInputShader>(effectImpl);
        }
    }
}
