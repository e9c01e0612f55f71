/*
 * Defines three single-input Direct2D pixel shaders that apply an HLSL unary function to each
 * pixel. One shader outputs the vector length, and the other two split each channel by frexp into
 * its mantissa part or its exponent part. Each shader reads only the pixel at its own position,
 * with point filtering, so outputs line up one-to-one with inputs. Transforms come from the
 * default factory, and the first two shaders also expose an unmanaged stdcall factory for creating
 * the effect.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal static partial class HlslUnaryFunctionTransform
    {
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct LengthShader : IPixelShader<LengthShader>, ID2D1PixelShader
        {
            static IPixelShaderTransformImpl IPixelShader<LengthShader>.CreateTransform(in LengthShader shader)
            {
                // Uses the default transform, so no custom input or output rectangle mapping is
                // applied.
                return PixelShaderTransforms.CreateDefault<LengthShader>(in shader);
            }

            public Float4 Execute()
            {
                Float4 input = D2D.GetInput(0);
                // The length is taken over all four channels, alpha included, and that scalar
                // becomes the output pixel, e.g. input (3, 4, 0, 0) gives 5.
                return Hlsl.Length(input);
            }

            /// <summary>
            /// Native code can call this stdcall entry point to build the effect; it returns the
            /// HRESULT-style int from the effect creation call.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
            internal static unsafe int CreateLengthEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<LengthShader>(effectImpl);
            }
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct FrexpMantissaPortionShader : IPixelShader<FrexpMantissaPortionShader>, ID2D1PixelShader
        {
            static IPixelShaderTransformImpl IPixelShader<FrexpMantissaPortionShader>.CreateTransform(in FrexpMantissaPortionShader shader)
            {
                return PixelShaderTransforms.CreateDefault<FrexpMantissaPortionShader>(in shader);
            }

            public Float4 Execute()
            {
                Float4 input = D2D.GetInput(0);
                // frexp writes x = mantissa × 2^exponent per channel, e.g. 8 gives 0.5 and 4. Only
                // the returned mantissa is kept, and the exponent output is discarded.
                return Hlsl.Frexp(input, out Float4 exp);
            }

            [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
            internal static unsafe int CreateFrexpMantissaPortionEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<FrexpMantissaPortionShader>(effectImpl);
            }
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct FrexpExponentPortionShader : IPixelShader<FrexpExponentPortionShader>, ID2D1PixelShader
        {
            static IPixelShaderTransformImpl IPixelShader<FrexpExponentPortionShader>.CreateTransform(in FrexpExponentPortionShader shader)
            {
                return PixelShaderTransforms.CreateDefault<FrexpExponentPortionShader>(in shader);
            }

            public Float4 Execute()
            {
                Float4 mant;
                // The variable named mant receives frexp's out value, which is the exponent, and
                // that is what gets returned; e.g. 8 yields 4.
                Hlsl.Frexp(D2D.GetInput(0), out mant);
                return mant;
            }
        }
    }
}
