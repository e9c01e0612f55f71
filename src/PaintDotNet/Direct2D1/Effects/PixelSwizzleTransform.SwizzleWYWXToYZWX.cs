/*
 * Defines three Direct2D pixel shaders, built with ComputeSharp.D2D1, that reorder the four
 * channels of one input pixel. Each shader samples input 0 with point filtering and trivial
 * sampling, so each output pixel depends on the single input pixel at the same position. The first
 * two shaders also expose stdcall entry points that native code can call to create an effect
 * instance backed by that shader.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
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
        internal readonly partial struct SwizzleWYWXShader : IPixelShader<SwizzleWYWXShader>
        {
            /// <summary>
            /// Uses the default transform from PixelShaderTransforms; there is no custom mapping
            /// between input and output rectangles.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<SwizzleWYWXShader>.CreateTransform(in SwizzleWYWXShader shader)
                => PixelShaderTransforms.CreateDefault<SwizzleWYWXShader>(in shader);

            /// <summary>
            /// For input (0.1, 0.2, 0.3, 0.4), this returns (0.4, 0.2, 0.4, 0.1), so W is copied
            /// into both X and Z.
            /// </summary>
            public float4 Execute()
                => D2D.GetInput(0).WYWX;

            /// <summary>
            /// Native code can call this as a stdcall function pointer. It passes effectImpl on to
            /// CreateEffectUnsafe and returns that call's int result.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateWYWXSwizzleEffect(void** effectImpl)
                => D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleWYWXShader>(effectImpl);
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleXZWXShader : IPixelShader<SwizzleXZWXShader>
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleXZWXShader>.CreateTransform(in SwizzleXZWXShader shader)
                => PixelShaderTransforms.CreateDefault<SwizzleXZWXShader>(in shader);

            /// <summary>
            /// For input (0.1, 0.2, 0.3, 0.4), this returns (0.1, 0.3, 0.4, 0.1), dropping Y and
            /// repeating X.
            /// </summary>
            public float4 Execute()
                => D2D.GetInput(0).XZWX;

            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateXZWXSwizzleEffect(void** effectImpl)
                => D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXZWXShader>(effectImpl);
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleYZWXShader : IPixelShader<SwizzleYZWXShader>
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleYZWXShader>.CreateTransform(in SwizzleYZWXShader shader)
                => PixelShaderTransforms.CreateDefault<SwizzleYZWXShader>(in shader);

            /// <summary>
            /// For input (0.1, 0.2, 0.3, 0.4), this returns (0.2, 0.3, 0.4, 0.1), rotating the
            /// channels left by one.
            /// </summary>
            public float4 Execute()
                => D2D.GetInput(0).YZWX;
        }
    }
}
