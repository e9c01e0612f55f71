/*
 * Defines three single-input Direct2D pixel shaders that differ only in which Hlsl.DerivativeOfDx
 * function they apply to the input pixel. The attributes declare one simple input read with point
 * filtering and trivial sampling, and a source generator supplies each shader descriptor. Each
 * struct builds its transform with the library default. The first two also expose an unmanaged
 * stdcall factory through which native code can create the effect.
 */
using ComputeSharp;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects
{
    internal static partial class HlslUnaryFunctionTransform
    {
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, ComputeSharp.D2D1.D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(ComputeSharp.D2D1.D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct DerivativeOfDxShader
            : IPixelShader<DerivativeOfDxShader>
        {
            /// <summary>
            /// Delegates transform creation to the library default instead of a custom mapping
            /// between input and output rectangles.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<DerivativeOfDxShader>.CreateTransform(in DerivativeOfDxShader shader) => PixelShaderTransforms.CreateDefault(in shader);

            public Float4 Execute()
            {
                // Because input 0 is declared simple, it is read at the current output pixel with
                // no coordinates passed.
                return Hlsl.DerivativeOfDx(ComputeSharp.D2D1.D2D.GetInput(0));
            }

            /// <summary>
            /// Being unmanaged-callable with stdcall, this method's address can be handed to native
            /// code as an effect factory; the int returned is the library call's status.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<DerivativeOfDxShader>(effectImpl);
            }
        }
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, ComputeSharp.D2D1.D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(ComputeSharp.D2D1.D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct DerivativeOfDxHighPrecisionShader
            : IPixelShader<DerivativeOfDxHighPrecisionShader>
        {
            static IPixelShaderTransformImpl IPixelShader<DerivativeOfDxHighPrecisionShader>.CreateTransform(in DerivativeOfDxHighPrecisionShader shader) => PixelShaderTransforms.CreateDefault(in shader);

            public Float4 Execute()
            {
                // Same pipeline as the shader above, swapping in the high precision derivative
                // function.
                return Hlsl.DerivativeOfDxHighPrecision(ComputeSharp.D2D1.D2D.GetInput(0));
            }

            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateHighPrecisionEffect(void** effectImpl)
            {
                // The generic argument selects this struct's generated descriptor, so the created
                // effect runs the high precision shader.
                return D2D1PixelShaderEffect.CreateEffectUnsafe<DerivativeOfDxHighPrecisionShader>(effectImpl);
            }
        }
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, ComputeSharp.D2D1.D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(ComputeSharp.D2D1.D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct DerivativeOfDxLowPrecisionShader
            : IPixelShader<DerivativeOfDxLowPrecisionShader>
        {
            static IPixelShaderTransformImpl IPixelShader<DerivativeOfDxLowPrecisionShader>.CreateTransform(in DerivativeOfDxLowPrecisionShader shader) => PixelShaderTransforms.CreateDefault(in shader);

            public Float4 Execute()
            {
                // Low precision variant of the same single-input derivative, with identical input
                // and sampling settings.
                return Hlsl.DerivativeOfDxLowPrecision(ComputeSharp.D2D1.D2D.GetInput(0));
            }
        }
    }
}
