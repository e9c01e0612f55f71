/*
 * Defines three single-input Direct2D pixel shaders, each returning its input pixel with the four
 * channels reordered. They sample with point filtering and trivial sampling, so each output pixel
 * depends only on the input pixel at the same position. Each shader has a native stdcall factory
 * that hands its own type to ComputeSharp's D2D1 effect creation. The XXZX and WWYX shaders also
 * supply a default transform through PixelShaderTransforms.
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
    internal readonly partial struct SwizzleXXZXShader : IPixelShader<SwizzleXXZXShader>, IPixelShader, ID2D1PixelShader
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleXXZXShader>.CreateTransform(in SwizzleXXZXShader shader)
        {
            // Builds the transform from the shader value passed by reference, so no per-call state
            // is kept here.
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Channels are picked by position: an input of (1, 2, 3, 4) becomes (1, 1, 3, 1).
            return D2D.GetInput(0).XXZX;
        }

        /// <summary>
        /// Native code calls this through a function pointer as an effect factory, and it returns
        /// the HRESULT from effect creation.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateXxzxEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXXZXShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWWYXShader : IPixelShader<SwizzleWWYXShader>, IPixelShader, ID2D1PixelShader
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleWWYXShader>.CreateTransform(in SwizzleWWYXShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // The same input of (1, 2, 3, 4) becomes (4, 4, 2, 1).
            return D2D.GetInput(0).WWYX;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateWwyxEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleWWYXShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZWYXShader : IPixelShader<SwizzleZWYXShader>, IPixelShader, ID2D1PixelShader
    {
        public Float4 Execute()
        {
            // The same input of (1, 2, 3, 4) becomes (3, 4, 2, 1).
            return D2D.GetInput(0).ZWYX;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateZwyxEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZWYXShader>(effectImpl);
        }
    }
}
