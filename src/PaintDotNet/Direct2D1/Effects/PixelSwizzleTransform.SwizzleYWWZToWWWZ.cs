/*
 * Defines Direct2D pixel shaders that each read one input pixel and return its channels in a new
 * order. Each declares one simple input with point filtering, so every output pixel depends only
 * on the input pixel at the same position. Two shaders also expose stdcall entry points for native
 * code to create the effect.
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
        internal readonly partial struct SwizzleYWWZShader
            : IPixelShader<SwizzleYWWZShader>
        {
            /// <summary>
            /// Returns (y, w, w, z) of the input; for example (0.1, 0.2, 0.3, 0.4) becomes (0.2,
            /// 0.4, 0.4, 0.3), dropping x and copying alpha into two channels.
            /// </summary>
            public Float4 Execute() => D2D.GetInput(0).YWWZ;

            /// <summary>
            /// Native code calls this through a function pointer; the int status comes from
            /// CreateEffectUnsafe, which writes the new effect through effectImpl.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateSwizzleYWWZEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYWWZShader>(effectImpl);
            }
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        internal readonly partial struct SwizzleZWWZShader
            : IPixelShader<SwizzleZWWZShader>
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleZWWZShader>.CreateTransform(in SwizzleZWWZShader shader)
                => PixelShaderTransforms.CreateDefault<SwizzleZWWZShader>(in shader);

            /// <summary>
            /// For example (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.4, 0.4, 0.3).
            /// </summary>
            public Float4 Execute() => D2D.GetInput(0).ZWWZ;

            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateSwizzleZWWZEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZWWZShader>(effectImpl);
            }
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        internal readonly partial struct SwizzleWWWZShader
            : IPixelShader<SwizzleWWWZShader>
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleWWWZShader>.CreateTransform(in SwizzleWWWZShader shader)
                => PixelShaderTransforms.CreateDefault<SwizzleWWWZShader>(in shader);

            /// <summary>
            /// Input alpha fills the first three channels and input z the last.
            /// </summary>
            public Float4 Execute() => D2D.GetInput(0).WWWZ;
        }
    }
}
