/*
 * Defines three single-input Direct2D pixel shaders that reorder the four components of each input
 * pixel as WZXX, XWXX and YWXX. Each shader reads its input at the same pixel position with point
 * filtering and returns a new Float4 built from that pixel's components. Their transforms come
 * from PixelShaderTransforms.CreateDefault. The first two shaders also expose an unmanaged stdcall
 * entry point that creates a Direct2D effect for them.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class PixelSwizzleTransform
{

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWZXXShader
        : IPixelShader<SwizzleWZXXShader>,
          ID2D1PixelShader
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleWZXXShader>.CreateTransform(in SwizzleWZXXShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleWZXXShader>(in shader);
        }

        public Float4 Execute()
        {
            // For an input of (0.1, 0.2, 0.3, 0.4), this returns (0.4, 0.3, 0.1, 0.1), so the
            // output's fourth component comes from the input's X.
            return D2D.GetInput(0).WZXX;
        }

        /// <summary>
        /// Native code calls this through the stdcall convention; it passes effectImpl to
        /// CreateEffectUnsafe and returns that call's int status unchanged.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSwizzleWZXXEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleWZXXShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXWXXShader
        : IPixelShader<SwizzleXWXXShader>,
          ID2D1PixelShader
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleXWXXShader>.CreateTransform(in SwizzleXWXXShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleXWXXShader>(in shader);
        }

        public Float4 Execute()
        {
            // For an input of (0.1, 0.2, 0.3, 0.4), this returns (0.1, 0.4, 0.1, 0.1).
            return D2D.GetInput(0).XWXX;
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSwizzleXWXXEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXWXXShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYWXXShader
        : IPixelShader<SwizzleYWXXShader>,
          ID2D1PixelShader
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleYWXXShader>.CreateTransform(in SwizzleYWXXShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleYWXXShader>(in shader);
        }

        public Float4 Execute()
        {
            // For an input of (0.1, 0.2, 0.3, 0.4), this returns (0.2, 0.4, 0.1, 0.1); this shader
            // declares no unmanaged creation method.
            return D2D.GetInput(0).YWXX;
        }
    }

}
