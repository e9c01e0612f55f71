/*
 * Defines three Direct2D pixel shaders that each read one input pixel with point filtering and
 * return its four components in a new order, so every output pixel depends only on the input pixel
 * at the same position. Each shader gets the default transform. The ZYWZ and WYWZ shaders also
 * expose stdcall entry points that build a Direct2D effect for that shader.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class PixelSwizzleTransform
{
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    internal readonly partial struct SwizzleZYWZShader
        : IPixelShader<SwizzleZYWZShader>
    {
        /// <summary>
        /// Uses the default transform, so no custom rectangle mapping is supplied for this shader.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleZYWZShader>.CreateTransform(in SwizzleZYWZShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public float4 Execute()
        {
            var inColor = D2D.GetInput(0);
            // Output x takes input z, y stays, z takes w, and w takes z again; for example, (0.1,
            // 0.2, 0.3, 0.4) becomes (0.3, 0.2, 0.4, 0.3).
            return inColor.ZYWZ;
        }

        /// <summary>
        /// Native code calls this as an effect factory: it writes the new effect into effectImpl
        /// and returns the int status from CreateEffectUnsafe.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSwizzleZYWZEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZYWZShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    internal readonly partial struct SwizzleWYWZShader
        : IPixelShader<SwizzleWYWZShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleWYWZShader>.CreateTransform(in SwizzleWYWZShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public float4 Execute()
        {
            var inColor = D2D.GetInput(0);
            // Input w fills both x and z; for example, (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.2,
            // 0.4, 0.3).
            return inColor.WYWZ;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSwizzleWYWZEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleWYWZShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    internal readonly partial struct SwizzleXZWZShader
        : IPixelShader<SwizzleXZWZShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleXZWZShader>.CreateTransform(in SwizzleXZWZShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public float4 Execute()
        {
            var inColor = D2D.GetInput(0);
            // For example, (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.3, 0.4, 0.3).
            return inColor.XZWZ;
        }
    }
}
