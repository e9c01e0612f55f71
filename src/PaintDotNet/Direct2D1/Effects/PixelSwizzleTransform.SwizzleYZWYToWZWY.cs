/*
 * Defines Direct2D pixel shaders, built with ComputeSharp.D2D1, that reorder the four components
 * of one input pixel into the patterns YZWY, ZZWY and WZWY. Each shader reads its single input at
 * the current pixel with point filtering and trivial sampling, so no neighbouring pixels are
 * involved. Each transform comes from the default pixel shader transform. The YZWY and ZZWY
 * shaders also expose a stdcall entry point that native code can call to create a Direct2D effect
 * backed by that shader.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal static partial class PixelSwizzleTransform
    {
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleYZWYShader
            : IPixelShader<SwizzleYZWYShader>
        {
            /// <summary>
            /// CreateDefault builds the standard transform for this shader from the passed
            /// instance.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<SwizzleYZWYShader>.CreateTransform(in SwizzleYZWYShader shader) =>
                PixelShaderTransforms.CreateDefault(in shader);

            /// <inheritdoc/>
            public Float4 Execute()
            {
                // For input (0.1, 0.2, 0.3, 0.4) the result is (0.2, 0.3, 0.4, 0.2). Y is written
                // twice and X is dropped.
                return D2D.GetInput(0).YZWY;
            }

            /// <summary>
            /// Being unmanaged-callable with stdcall lets this method's address act as a native
            /// factory callback. It writes the new effect through effectImpl and returns the int
            /// status from CreateEffectUnsafe.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateSwizzleYZWYEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYZWYShader>(effectImpl);
            }
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleZZWYShader
            : IPixelShader<SwizzleZZWYShader>
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleZZWYShader>.CreateTransform(in SwizzleZZWYShader shader) =>
                PixelShaderTransforms.CreateDefault(in shader);

            /// <inheritdoc/>
            public Float4 Execute()
            {
                // For input (0.1, 0.2, 0.3, 0.4) the result is (0.3, 0.3, 0.4, 0.2).
                return D2D.GetInput(0).ZZWY;
            }

            /// <summary>
            /// This is the same factory pattern as the YZWY shader, specialised for ZZWY.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateSwizzleZZWYEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZZWYShader>(effectImpl);
            }
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleWZWYShader
            : IPixelShader<SwizzleWZWYShader>
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleWZWYShader>.CreateTransform(in SwizzleWZWYShader shader) =>
                PixelShaderTransforms.CreateDefault(in shader);

            /// <inheritdoc/>
            public Float4 Execute()
            {
                // For input (0.1, 0.2, 0.3, 0.4) the result is (0.4, 0.3, 0.4, 0.2). W fills both
                // the first and third output slots.
                return D2D.GetInput(0).WZWY;
            }
        }
    }
}
