/*
 * Defines three Direct2D pixel shaders that rearrange the channels of their single input. Each
 * shader reads its input with point filtering at the same position it writes. Every Execute
 * returns a four-component swizzle of input 0 whose fourth channel is the input's third, so the
 * input's fourth channel is dropped. The attributes feed ComputeSharp's source generator, which
 * produces the shader descriptor. CreateTransform hands Direct2D the library's default transform,
 * and two of the shaders also expose a native-callable factory that builds their effect instance.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Descriptors;
using ComputeSharp.D2D1.Interop;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#nullable enable

namespace PaintDotNet.Direct2D1.Effects
{
    internal static partial class PixelSwizzleTransform
    {
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleXYXZShader : IPixelShader<SwizzleXYXZShader>
        {
            /// <inheritdoc/>
            static IPixelShaderTransformImpl IPixelShader<SwizzleXYXZShader>.CreateTransform(in SwizzleXYXZShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            /// <inheritdoc/>
            public Float4 Execute()
            {
                // For input (0.1, 0.2, 0.3, 0.4) this yields (0.1, 0.2, 0.1, 0.3): the first
                // channel is copied into the third, and the third moves into the fourth.
                return D2D.GetInput(0).XYXZ;
            }

            /// <summary>
            /// Lets native code call this through a stdcall function pointer, the shape Direct2D
            /// uses for effect factory callbacks.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateXYXZEffect(void** effectImpl)
            {
                // Writes the new effect's implementation pointer through effectImpl and returns
                // its status code as an int.
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXYXZShader>(effectImpl);
            }
        }
    }

    partial class PixelSwizzleTransform
    {
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleYYXZShader : IPixelShader<SwizzleYYXZShader>
        {
            /// <inheritdoc/>
            static IPixelShaderTransformImpl IPixelShader<SwizzleYYXZShader>.CreateTransform(in SwizzleYYXZShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            /// <inheritdoc/>
            public Float4 Execute()
            {
                // For (0.1, 0.2, 0.3, 0.4) this gives (0.2, 0.2, 0.1, 0.3).
                return D2D.GetInput(0).YYXZ;
            }

            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateYYXZEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYYXZShader>(effectImpl);
            }
        }
    }

    partial class PixelSwizzleTransform
    {
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleZYXZShader : IPixelShader<SwizzleZYXZShader>
        {
            /// <inheritdoc/>
            static IPixelShaderTransformImpl IPixelShader<SwizzleZYXZShader>.CreateTransform(in SwizzleZYXZShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            /// <inheritdoc/>
            public Float4 Execute()
            {
                // For (0.1, 0.2, 0.3, 0.4) this gives (0.3, 0.2, 0.1, 0.3), which swaps the first
                // and third channels and copies the input's third channel into the fourth.
                return D2D.GetInput(0).ZYXZ;
            }
        }
    }
}
