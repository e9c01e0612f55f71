/*
 * Defines three single-input Direct2D pixel shaders that each return the input pixel with its
 * channels rearranged by a fixed swizzle (YYZZ, ZYZZ or WYZZ). Each shader reads its one input at
 * the output position with point filtering. Each gets its transform from the default pixel-shader
 * transform factory. Two of them also expose a native stdcall entry point that creates the effect
 * instance.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class PixelSwizzleTransform
{
    [D2DInputSimple(0)]
    [D2DInputCount(1)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    internal readonly partial struct SwizzleYYZZShader : IPixelShader<SwizzleYYZZShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleYYZZShader>.CreateTransform(in SwizzleYYZZShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleYYZZShader>(in shader);
        }

        public Float4 Execute()
        {
            // Output x and y both take input y, and z and w both take input z, so input x and w
            // are dropped: (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.2, 0.3, 0.3).
            return D2D.GetInput(0).YYZZ;
        }

        /// <summary>
        /// Native code can call this only through a function pointer, not directly from C#; it
        /// returns the int status from CreateEffectUnsafe.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateYYZZEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYYZZShader>(effectImpl);
        }
    }

    [D2DInputSimple(0)]
    [D2DInputCount(1)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    internal readonly partial struct SwizzleZYZZShader : IPixelShader<SwizzleZYZZShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleZYZZShader>.CreateTransform(in SwizzleZYZZShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleZYZZShader>(in shader);
        }

        public Float4 Execute()
        {
            // Only x differs from the YYZZ shader: (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.2, 0.3,
            // 0.3).
            return D2D.GetInput(0).ZYZZ;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateZYZZEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZYZZShader>(effectImpl);
        }
    }

    [D2DInputSimple(0)]
    [D2DInputCount(1)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    internal readonly partial struct SwizzleWYZZShader : IPixelShader<SwizzleWYZZShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleWYZZShader>.CreateTransform(in SwizzleWYZZShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleWYZZShader>(in shader);
        }

        public Float4 Execute()
        {
            // Input w moves into x: (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.2, 0.3, 0.3).
            return D2D.GetInput(0).WYZZ;
        }
    }
}
