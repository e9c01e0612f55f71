/*
 * Defines three Direct2D pixel shaders that each read one pixel of input 0 at the output position
 * and return its channels reordered as WYZW, XZZW or YZZW. Point filtering and trivial sampling
 * make each output pixel depend only on the matching input pixel. Each shader builds its transform
 * through PixelShaderTransforms.CreateDefault. The WYZW and XZZW shaders also expose a stdcall
 * entry point that creates their effect through D2D1PixelShaderEffect.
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
        internal readonly partial struct SwizzleWYZWShader
            : IPixelShader<SwizzleWYZWShader>, ID2D1PixelShader
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleWYZWShader>.CreateTransform(in SwizzleWYZWShader shader)
                => PixelShaderTransforms.CreateDefault(in shader);

            /// <summary>
            /// Copies alpha into the first channel and keeps the rest in place: (0.1, 0.2, 0.3,
            /// 0.4) becomes (0.4, 0.2, 0.3, 0.4).
            /// </summary>
            public float4 Execute() => D2D.GetInput(0).WYZW;

            /// <summary>
            /// Native code passes a slot that receives the created effect, and gets back the int
            /// result of CreateEffectUnsafe.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateWYZWEffect(void** effectImpl)
                => D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleWYZWShader>(effectImpl);
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleXZZWShader
            : IPixelShader<SwizzleXZZWShader>, ID2D1PixelShader
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleXZZWShader>.CreateTransform(in SwizzleXZZWShader shader)
                => PixelShaderTransforms.CreateDefault(in shader);

            /// <summary>
            /// Overwrites the second channel with the third: (0.1, 0.2, 0.3, 0.4) becomes (0.1,
            /// 0.3, 0.3, 0.4).
            /// </summary>
            public float4 Execute() => D2D.GetInput(0).XZZW;

            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateXZZWEffect(void** effectImpl)
                => D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXZZWShader>(effectImpl);
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleYZZWShader
            : IPixelShader<SwizzleYZZWShader>, ID2D1PixelShader
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleYZZWShader>.CreateTransform(in SwizzleYZZWShader shader)
                => PixelShaderTransforms.CreateDefault(in shader);

            /// <summary>
            /// Shifts the second and third channels down one and repeats the third: (0.1, 0.2, 0.3,
            /// 0.4) becomes (0.2, 0.3, 0.3, 0.4).
            /// </summary>
            public float4 Execute() => D2D.GetInput(0).YZZW;
        }
    }
}
