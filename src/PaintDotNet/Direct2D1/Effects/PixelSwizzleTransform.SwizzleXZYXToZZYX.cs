/*
 * Defines Direct2D pixel shaders, through ComputeSharp.D2D1, that reorder the channels of one
 * input pixel, plus stdcall entry points that native Direct2D can call to build an effect for a
 * shader. Each shader point-samples its single input at the pixel it writes and returns a swizzled
 * Float4, using the library's default transform.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Descriptors;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects
{
    internal static partial class PixelSwizzleTransform
    {
        internal readonly partial struct SwizzleXZYXShader
            : IPixelShader<SwizzleXZYXShader>
        {
            /// <summary>
            /// Exposed as a native stdcall function pointer; the created effect is written through
            /// effectImpl, and the status from CreateEffectUnsafe is returned.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateXzyxEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXZYXShader>(effectImpl);
            }
        }

        [D2DGeneratedPixelShaderDescriptor]
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TransformMapsToOutput)]
        internal readonly partial struct SwizzleYZYXShader
            : IPixelShader<SwizzleYZYXShader>
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleYZYXShader>.CreateTransform(in SwizzleYZYXShader shader)
            {
                // The default transform maps each output pixel to the same input position, which
                // fits the TransformMapsToOutput option.
                return PixelShaderTransforms.CreateDefault<SwizzleYZYXShader>(in shader);
            }

            public Float4 Execute()
            {
                // The input's alpha is dropped and output alpha takes input x, so (0.1, 0.2, 0.3,
                // 0.4) becomes (0.2, 0.3, 0.2, 0.1).
                return D2D.GetInput(0).YZYX;
            }

            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateYzyxEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYZYXShader>(effectImpl);
            }
        }

        [D2DGeneratedPixelShaderDescriptor]
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TransformMapsToOutput)]
        internal readonly partial struct SwizzleZZYXShader
            : IPixelShader<SwizzleZZYXShader>
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleZZYXShader>.CreateTransform(in SwizzleZZYXShader shader)
            {
                return PixelShaderTransforms.CreateDefault<SwizzleZZYXShader>(in shader);
            }

            public Float4 Execute()
            {
                // Both red and green take input z, so (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.3, 0.2,
                // 0.1).
                return D2D.GetInput(0).ZZYX;
            }
        }
    }
}
