/*
 * Defines three single-input Direct2D pixel shaders that each reorder or duplicate the four
 * components of the input pixel at the same position. Point filtering with trivial sampling means
 * each output pixel depends only on the matching input pixel. Each shader builds its transform
 * through PixelShaderTransforms.CreateDefault. Two of the shaders also expose a stdcall entry
 * point through which native code can create the effect.
 */
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1.Effects
{
    internal static partial class PixelSwizzleTransform
    {
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleZYXWShader : IPixelShader<SwizzleZYXWShader>
        {
            /// <summary>
            /// The shader needs no custom transform logic, so the default transform built from this
            /// instance is returned.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<SwizzleZYXWShader>.CreateTransform(in SwizzleZYXWShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            public Float4 Execute()
            {
                // Swaps the first and third components: an input of (0.1, 0.2, 0.3, 1) becomes
                // (0.3, 0.2, 0.1, 1).
                return D2D.GetInput(0).ZYXW;
            }

            /// <summary>
            /// Native code calls this through a function pointer. It forwards the output slot to
            /// CreateEffectUnsafe and returns that call's int status unchanged.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
            internal static unsafe int CreateSwizzleZYXWEffect(void** effectImpl) => D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZYXWShader>(effectImpl);
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleWYXWShader : IPixelShader<SwizzleWYXWShader>
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleWYXWShader>.CreateTransform(in SwizzleWYXWShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            public Float4 Execute()
            {
                // W replaces X, and the original Z is dropped: an input of (0.1, 0.2, 0.3, 1)
                // becomes (1, 0.2, 0.1, 1).
                return D2D.GetInput(0).WYXW;
            }

            [UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
            internal static unsafe int CreateSwizzleWYXWEffect(void** effectImpl) => D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleWYXWShader>(effectImpl);
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleXZXWShader : IPixelShader<SwizzleXZXWShader>
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleXZXWShader>.CreateTransform(in SwizzleXZXWShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            public Float4 Execute()
            {
                // X is written to both the first and third components, and Z moves into the
                // second, so Y is dropped: an input of (0.1, 0.2, 0.3, 1) becomes (0.1, 0.3, 0.1,
                // 1).
                return D2D.GetInput(0).XZXW;
            }
        }
    }
}
