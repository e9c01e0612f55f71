/*
 * Defines Direct2D pixel shaders that output the vertical screen-space derivative of their single
 * input, plus unmanaged factory methods that create the matching effects. Each shader's
 * CreateTransform passes the shader to PixelShaderTransforms.CreateDefault, and Execute returns
 * the derivative of the current input pixel.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

internal static unsafe partial class HlslUnaryFunctionTransform
{
    internal readonly partial struct DerivativeOfDxLowPrecisionShader
        : ID2D1PixelShader
    {
        /// <summary>
        /// UnmanagedCallersOnly with stdcall lets native code call this method through a function
        /// pointer; it returns the int status from CreateEffectUnsafe, which takes the effectImpl
        /// pointer.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        internal static int CreateDerivativeOfDxLowPrecisionEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<DerivativeOfDxLowPrecisionShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct DerivativeOfDyShader
        : IPixelShader<DerivativeOfDyShader>, IPixelShader, ID2D1PixelShader
    {
        static IPixelShaderTransformImpl IPixelShader<DerivativeOfDyShader>.CreateTransform(in DerivativeOfDyShader shader)
        {
            return PixelShaderTransforms.CreateDefault<DerivativeOfDyShader>(in shader);
        }

        public Float4 Execute()
        {
            // HLSL derivatives compare values across neighbouring pixels processed together, not
            // through explicit sampling of adjacent rows.
            return Hlsl.DerivativeOfDy(D2D.GetInput(0));
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        internal static int CreateDerivativeOfDyEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<DerivativeOfDyShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct DerivativeOfDyHighPrecisionShader
        : IPixelShader<DerivativeOfDyHighPrecisionShader>, IPixelShader, ID2D1PixelShader
    {
        static IPixelShaderTransformImpl IPixelShader<DerivativeOfDyHighPrecisionShader>.CreateTransform(in DerivativeOfDyHighPrecisionShader shader)
        {
            return PixelShaderTransforms.CreateDefault<DerivativeOfDyHighPrecisionShader>(in shader);
        }

        public Float4 Execute()
        {
            // Differs from DerivativeOfDyShader only in using the high-precision derivative call.
            return Hlsl.DerivativeOfDyHighPrecision(D2D.GetInput(0));
        }
    }
}
