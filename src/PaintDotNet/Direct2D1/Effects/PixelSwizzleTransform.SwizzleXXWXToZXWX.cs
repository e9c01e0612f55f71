/*
 * Defines Direct2D pixel shaders that rearrange the channels of a single input image, plus
 * unmanaged stdcall entry points through which native code can create an effect wrapping such a
 * shader. Each shader shown samples input 0 at the current pixel with point filtering and returns
 * a reordered copy of its four components.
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
        internal readonly partial struct SwizzleXXWXShader : IPixelShader<SwizzleXXWXShader>
        {
            /// <summary>
            /// Callable only from native code through a function pointer, using the stdcall
            /// convention.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateXXWXEffect(void** effectImpl)
            {
                // Hands the native output pointer to ComputeSharp, which creates the effect and
                // returns an int status code.
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXXWXShader>(effectImpl);
            }
        }

        [D2DInputSimple(0)]
        [D2DInputCount(1)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleYXWXShader : IPixelShader<SwizzleYXWXShader>
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleYXWXShader>.CreateTransform(in SwizzleYXWXShader shader)
            {
                // No custom transform logic is needed, so the library's default transform is used.
                return PixelShaderTransforms.CreateDefault<SwizzleYXWXShader>(in shader);
            }

            public Float4 Execute()
            {
                Float4 sample = D2D.GetInput(0);
                // Output channels are Y, X, W, X in that order, so input (0.1, 0.2, 0.3, 0.4)
                // becomes (0.2, 0.1, 0.4, 0.1).
                return sample.YXWX;
            }

            /// <summary>
            /// This is the same native factory pattern as the one above, but for the YXWX shader.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateYXWXEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYXWXShader>(effectImpl);
            }
        }

        [D2DInputSimple(0)]
        [D2DInputCount(1)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleZXWXShader : IPixelShader<SwizzleZXWXShader>
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleZXWXShader>.CreateTransform(in SwizzleZXWXShader shader)
            {
                return PixelShaderTransforms.CreateDefault<SwizzleZXWXShader>(in shader);
            }

            public Float4 Execute()
            {
                Float4 sample = D2D.GetInput(0);
                // Output channels are Z, X, W, X in that order, so input (0.1, 0.2, 0.3, 0.4)
                // becomes (0.3, 0.1, 0.4, 0.1).
                return sample.ZXWX;
            }
        }
    }
}
