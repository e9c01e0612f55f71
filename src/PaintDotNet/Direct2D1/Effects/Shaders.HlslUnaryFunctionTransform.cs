/*
 * Defines Direct2D pixel shaders that each apply one HLSL intrinsic to the single input image,
 * sampled with point filtering. Each shader struct supplies a default transform and an Execute
 * body for the GPU. CoshShader and DegreesShader also expose a factory that native code can call
 * to create effect instances.
 */
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class HlslUnaryFunctionTransform
{
    internal readonly partial struct CoshShader
    {
        /// <summary>
        /// The stdcall UnmanagedCallersOnly signature lets native code call this through a function
        /// pointer; it writes the new effect into effectImpl and returns an int status.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
        internal static unsafe int CreateCoshEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<CoshShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct DegreesShader : IPixelShader<DegreesShader>, ID2D1PixelShader
    {
        static IPixelShaderTransformImpl IPixelShader<DegreesShader>.CreateTransform(in DegreesShader shader)
        {
            return PixelShaderTransforms.CreateDefault<DegreesShader>(in shader);
        }

        public Float4 Execute()
        {
            // Degrees converts every channel from radians to degrees, alpha included, so an input
            // of π becomes about 180.
            return Hlsl.Degrees(D2D.GetInput(0));
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
        internal static unsafe int CreateDegreesEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<DegreesShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct DerivativeOfDxShader : IPixelShader<DerivativeOfDxShader>, ID2D1PixelShader
    {
        static IPixelShaderTransformImpl IPixelShader<DerivativeOfDxShader>.CreateTransform(in DerivativeOfDxShader shader)
        {
            return PixelShaderTransforms.CreateDefault<DerivativeOfDxShader>(in shader);
        }

        public Float4 Execute()
        {
            // ddx returns the horizontal screen-space rate of change of the sample, which the GPU
            // computes from neighbouring pixels.
            return Hlsl.DerivativeOfDx(D2D.GetInput(0));
        }
    }
}
