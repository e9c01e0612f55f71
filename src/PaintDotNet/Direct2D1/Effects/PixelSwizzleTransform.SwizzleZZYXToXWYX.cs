/*
 * Defines Direct2D pixel shaders that build each output pixel by reordering the four channels of
 * one input pixel, plus factory functions that native code calls to create effects for some of
 * them. Each shader's CreateTransform hands the shader to the default transform, and its Execute
 * reads input 0 and returns the channels in a fixed order. The CreateEffect functions write a new
 * effect through the given pointer and return the factory's integer status.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal static partial class PixelSwizzleTransform
    {
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor()]
        internal readonly partial struct SwizzleXWYXShader
            : IPixelShader<SwizzleXWYXShader>
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleXWYXShader>.CreateTransform(in SwizzleXWYXShader shader)
            {
                // No custom transform is needed because each output pixel depends only on the
                // input pixel at the same position.
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            /// <summary>
            /// For input (0.1, 0.2, 0.3, 0.4) this returns (0.1, 0.4, 0.2, 0.1), so z is dropped
            /// and x appears twice.
            /// </summary>
            public Float4 Execute() => D2D.GetInput(0).XWYX;
        }

        internal readonly partial struct SwizzleZZYXShader
            : IPixelShader<SwizzleZZYXShader>
        {
            /// <summary>
            /// Because of UnmanagedCallersOnly with stdcall, native code can call this as a plain
            /// function pointer, but managed code cannot call it directly.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZZYXShader>(effectImpl);
            }
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor()]
        internal readonly partial struct SwizzleWZYXShader
            : IPixelShader<SwizzleWZYXShader>
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleWZYXShader>.CreateTransform(in SwizzleWZYXShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            /// <summary>
            /// Reverses channel order, so (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.3, 0.2, 0.1) and no
            /// channel is lost or repeated.
            /// </summary>
            public Float4 Execute() => D2D.GetInput(0).WZYX;

            [UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
            internal static unsafe int CreateEffect(void** effectImpl)
            {
                // Creates the effect for this shader type, writes it through effectImpl, and
                // returns the factory's status.
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleWZYXShader>(effectImpl);
            }
        }
    }
}
