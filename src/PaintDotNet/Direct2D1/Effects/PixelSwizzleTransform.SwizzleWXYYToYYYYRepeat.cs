/*
 * Defines three single-input Direct2D pixel shaders that read the input pixel at the current
 * position with point filtering and return its channels rearranged in a fixed order. Each output
 * channel copies one input channel with no arithmetic. Two shaders expose a stdcall factory that
 * creates a Direct2D effect, and two supply a default transform.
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
        internal readonly partial struct SwizzleWXYYShader : IPixelShader<SwizzleWXYYShader>, IPixelShader, ID2D1PixelShader
        {
            /// <summary>
            /// Output channels take input W, X, Y, Y in order, so (0.1, 0.2, 0.3, 0.4) becomes
            /// (0.4, 0.1, 0.2, 0.2).
            /// </summary>
            public Float4 Execute() =>
                D2D.GetInput(0).WXYY;

            /// <summary>
            /// Native code calls this entry point with the effect pointer slot, and it returns the
            /// int result of ComputeSharp's factory.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl) =>
                D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleWXYYShader>(effectImpl);
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleXYYYShader : IPixelShader<SwizzleXYYYShader>, IPixelShader, ID2D1PixelShader
        {
            /// <summary>
            /// Builds the stock transform from the given shader instance.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<SwizzleXYYYShader>.CreateTransform(in SwizzleXYYYShader shader) =>
                PixelShaderTransforms.CreateDefault<SwizzleXYYYShader>(in shader);

            /// <summary>
            /// Y fills the last three channels: (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.2, 0.2, 0.2).
            /// </summary>
            public Float4 Execute() =>
                D2D.GetInput(0).XYYY;

            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl) =>
                D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXYYYShader>(effectImpl);
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleYYYYShader : IPixelShader<SwizzleYYYYShader>, IPixelShader, ID2D1PixelShader
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleYYYYShader>.CreateTransform(in SwizzleYYYYShader shader) =>
                PixelShaderTransforms.CreateDefault<SwizzleYYYYShader>(in shader);

            /// <summary>
            /// Copies input Y to all four channels, so (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.2, 0.2,
            /// 0.2).
            /// </summary>
            public Float4 Execute() =>
                D2D.GetInput(0).YYYY;
        }
    }
}
