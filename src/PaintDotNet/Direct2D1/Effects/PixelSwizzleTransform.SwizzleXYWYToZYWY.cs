/*
 * Defines three single-input Direct2D pixel shaders. Each rearranges the channels of the pixel at
 * the output position. Input 0 is sampled by nearest point and marked as trivially sampled, so
 * each output pixel reads only its matching input pixel. Every shader plugs into the default
 * transform, and the YYWY and XYWY shaders also expose native stdcall factories that build an
 * effect instance around them.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects
{
    internal static partial class PixelSwizzleTransform
    {
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleZYWYShader : IPixelShader<SwizzleZYWYShader>
        {
            /// <summary>
            /// The default transform suffices because the struct has no fields, so there is no
            /// per-shader state to pass along.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<SwizzleZYWYShader>.CreateTransform(in SwizzleZYWYShader shader) => PixelShaderTransforms.CreateDefault(in shader);

            /// <summary>
            /// The output takes input z, y, w, y in that order, so (0.1, 0.2, 0.3, 0.4) becomes
            /// (0.3, 0.2, 0.4, 0.2).
            /// </summary>
            public Float4 Execute() => D2D.GetInput(0).ZYWY;
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleYYWYShader : IPixelShader<SwizzleYYWYShader>
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleYYWYShader>.CreateTransform(in SwizzleYYWYShader shader) => PixelShaderTransforms.CreateDefault(in shader);

            /// <summary>
            /// Y fills the first two slots, so (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.2, 0.4, 0.2).
            /// </summary>
            public Float4 Execute() => D2D.GetInput(0).YYWY;

            /// <summary>
            /// Native code calls this as an effect factory; it passes effectImpl through to
            /// CreateEffectUnsafe and returns that call's int result.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateYywyEffect(void** effectImpl) => D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYYWYShader>(effectImpl);
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleXYWYShader : IPixelShader<SwizzleXYWYShader>
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleXYWYShader>.CreateTransform(in SwizzleXYWYShader shader) => PixelShaderTransforms.CreateDefault(in shader);

            /// <summary>
            /// Keeps x and y, moves w into z and repeats y as w, so (0.1, 0.2, 0.3, 0.4) becomes
            /// (0.1, 0.2, 0.4, 0.2).
            /// </summary>
            public Float4 Execute() => D2D.GetInput(0).XYWY;

            /// <summary>
            /// Works the same way as the YYWY factory, but the effect it builds is backed by the
            /// XYWY shader.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateXywyEffect(void** effectImpl) => D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXYWYShader>(effectImpl);
        }
    }
}
