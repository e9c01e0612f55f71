/*
 * Defines Direct2D pixel shaders, built with ComputeSharp, that reorder the four channels of their
 * single input pixel, each with a stdcall factory that native code can call to create the effect.
 * With point filtering and trivial sampling, every output pixel depends only on the input pixel at
 * the same position.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class PixelSwizzleTransform
{
    internal readonly partial struct SwizzleXWXZShader
        : IPixelShader<SwizzleXWXZShader>
    {
        /// <summary>
        /// Being unmanaged-callable, this must be invoked through a function pointer, not from C#;
        /// it passes the caller's pointer on and returns the int from CreateEffectUnsafe.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSwizzleXWXZEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXWXZShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYWXZShader
        : IPixelShader<SwizzleYWXZShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleYWXZShader>.CreateTransform(in SwizzleYWXZShader shader)
        {
            // No custom transform is needed, since the output maps one-to-one onto the input.
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Input (x,y,z,w) = (0.1,0.2,0.3,0.4) gives (0.2,0.4,0.1,0.3).
            return D2D.GetInput(0).YWXZ;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSwizzleYWXZEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYWXZShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZWXZShader
        : IPixelShader<SwizzleZWXZShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleZWXZShader>.CreateTransform(in SwizzleZWXZShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Input (0.1,0.2,0.3,0.4) gives (0.3,0.4,0.1,0.3): Z is written twice and Y is
            // dropped.
            return D2D.GetInput(0).ZWXZ;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSwizzleZWXZEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZWXZShader>(effectImpl);
        }
    }
}
