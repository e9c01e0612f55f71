/*
 * Defines three Direct2D pixel shaders that each read the input pixel at the same position, with
 * point filtering, and return its channels reordered. The shaders differ only in the swizzle
 * order. Two of them also expose an stdcall entry point that native code can reach only through a
 * function pointer; it creates a Direct2D effect for that shader and writes it through the given
 * pointer.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class PixelSwizzleTransform
{
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYWWXShader
        : IPixelShader<SwizzleYWWXShader>
    {
        public Float4 Execute()
        {
            Float4 input = D2D.GetInput(0);
            // Output is (y, w, w, x), so input (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.4, 0.4, 0.1).
            return input.YWWX;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSwizzleYWWXEffect(void** effectImpl)
        {
            // The integer status from effect creation goes back to the native caller unchanged.
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYWWXShader>(effectImpl);
        }
    }
    
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZWWXShader
        : IPixelShader<SwizzleZWWXShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleZWWXShader>.CreateTransform(in SwizzleZWWXShader shader)
        {
            // Hands back the default transform that PixelShaderTransforms builds for this shader.
            return PixelShaderTransforms.CreateDefault<SwizzleZWWXShader>(in shader);
        }

        public Float4 Execute()
        {
            Float4 input = D2D.GetInput(0);
            // Input (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.4, 0.4, 0.1).
            return input.ZWWX;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSwizzleZWWXEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZWWXShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWWWXShader
        : IPixelShader<SwizzleWWWXShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleWWWXShader>.CreateTransform(in SwizzleWWWXShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleWWWXShader>(in shader);
        }

        public Float4 Execute()
        {
            Float4 input = D2D.GetInput(0);
            // W fills the first three channels and X moves to the last, so (0.1, 0.2, 0.3, 0.4)
            // becomes (0.4, 0.4, 0.4, 0.1).
            return input.WWWX;
        }
    }
}
