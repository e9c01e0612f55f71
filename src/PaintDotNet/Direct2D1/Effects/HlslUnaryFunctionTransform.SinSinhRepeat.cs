/*
 * Defines single-input Direct2D pixel shaders that apply the HLSL sign, sine and hyperbolic sine
 * functions to every channel of the input pixel, alpha included. Each shader reads its input with
 * point filtering and trivial sampling, so an output pixel depends only on the input pixel at the
 * same position. The sign and sine shaders also expose stdcall entry points that create a Direct2D
 * effect around the shader and write it through the given pointer.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System;
using System.Buffers;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Effects
{
    internal static partial class HlslUnaryFunctionTransform
    {
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SignShader : IPixelShader<SignShader>
        {
            /// <summary>
            /// Builds the transform from the shared default implementation; this struct adds no
            /// rectangle mapping of its own.
            /// </summary>
            public static IPixelShaderTransformImpl CreateTransform(in SignShader shader)
                => PixelShaderTransforms.CreateDefault(in shader);

            public Float4 Execute()
            {
                // Sign works per component: an input of (-0.5, 0, 2, 1) gives (-1, 0, 1, 1).
                Float4 result = Hlsl.Sign(D2D.GetInput(0));

                return result;
            }

            /// <summary>
            /// Stdcall so native code can call it through a function pointer; the status code from
            /// effect creation is returned unchanged.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateSignEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SignShader>(effectImpl);
            }
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SinShader : IPixelShader<SinShader>
        {
            static IPixelShaderTransformImpl IPixelShader<SinShader>.CreateTransform(in SinShader shader)
                => PixelShaderTransforms.CreateDefault(in shader);

            public Float4 Execute()
            {
                // Channels are treated as radians: an input channel of 1.0 yields about 0.841.
                Float4 result = Hlsl.Sin(D2D.GetInput(0));

                return result;
            }

            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateSinEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SinShader>(effectImpl);
            }
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SinhShader : IPixelShader<SinhShader>
        {
            static IPixelShaderTransformImpl IPixelShader<SinhShader>.CreateTransform(in SinhShader shader)
                => PixelShaderTransforms.CreateDefault(in shader);

            public Float4 Execute()
            {
                // Sinh grows quickly: an input of 1 gives about 1.175 and 3 gives about 10.02, so
                // output can exceed the 0 to 1 range.
                Float4 result = Hlsl.Sinh(D2D.GetInput(0));

                return result;
            }
        }
    }
}
