/*
 * Three Direct2D pixel shaders, each of which reorders the four channels of a single input pixel
 * into a new output pixel. Each struct hands its shader to the default transform factory, and its
 * Execute method reads input 0 at the current position and returns a swizzle of it. The WXXY and
 * ZXXY shaders also expose a stdcall entry point that native Direct2D code can call through a
 * function pointer to create an effect instance.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Direct2D1.Effects;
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
        internal readonly partial struct SwizzleWXXYShader : IPixelShader<SwizzleWXXYShader>, IPixelShader, ID2D1PixelShader
        {
            /// <summary>
            /// The shader has no fields, so the default transform needs nothing beyond the shader
            /// value itself.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<SwizzleWXXYShader>.CreateTransform(in SwizzleWXXYShader shader)
            {
                return PixelShaderTransforms.CreateDefault<SwizzleWXXYShader>(in shader);
            }

            public Float4 Execute()
            {
                // For example, input (x, y, z, w) = (0.1, 0.2, 0.3, 0.4) yields (0.4, 0.1, 0.1,
                // 0.2), so the old X lands in both the second and third channels.
                return D2D.GetInput(0).WXXY;
            }

            /// <summary>
            /// The effect is written through effectImpl, and the int result is passed back to the
            /// native caller as a status code.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateWXXYEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleWXXYShader>(effectImpl);
            }
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleXYXYShader : IPixelShader<SwizzleXYXYShader>, IPixelShader, ID2D1PixelShader
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleXYXYShader>.CreateTransform(in SwizzleXYXYShader shader)
            {
                return PixelShaderTransforms.CreateDefault<SwizzleXYXYShader>(in shader);
            }

            public Float4 Execute()
            {
                // For example, (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.2, 0.1, 0.2), so Z and W are
                // dropped.
                return D2D.GetInput(0).XYXY;
            }
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleZXXYShader : IPixelShader<SwizzleZXXYShader>, IPixelShader, ID2D1PixelShader
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleZXXYShader>.CreateTransform(in SwizzleZXXYShader shader)
            {
                return PixelShaderTransforms.CreateDefault<SwizzleZXXYShader>(in shader);
            }

            public Float4 Execute()
            {
                // For example, (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.1, 0.1, 0.2), so W is dropped.
                return D2D.GetInput(0).ZXXY;
            }

            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateZXXYEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZXXYShader>(effectImpl);
            }
        }
    }
}
