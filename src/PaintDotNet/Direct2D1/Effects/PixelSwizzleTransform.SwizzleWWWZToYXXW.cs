/*
 * Defines Direct2D pixel shaders, built with ComputeSharp.D2D1, that reorder each pixel's four
 * channels, plus native-callable factories that create an effect for a shader type.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class PixelSwizzleTransform
{
    internal readonly partial struct SwizzleWWWZShader
    {
        /// <summary>
        /// Stdcall and UnmanagedCallersOnly let native code call this method as an effect factory;
        /// it returns the library call's int status.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleWWWZShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYXXWShader : IPixelShader<SwizzleYXXWShader>
    {
        public Float4 Execute()
        {
            // Red takes input green, green and blue take input red, and alpha is kept; (0.2, 0.5,
            // 0.9, 1) becomes (0.5, 0.2, 0.2, 1).
            return D2D.GetInput(0).YXXW;
        }

        static IPixelShaderTransformImpl IPixelShader<SwizzleYXXWShader>.CreateTransform(in SwizzleYXXWShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleYXXWShader>(in shader);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXXXWShader : IPixelShader<SwizzleXXXWShader>
    {
        public Float4 Execute()
        {
            // Copies red into all three color channels and keeps alpha, so (0.2, 0.5, 0.9, 1)
            // becomes (0.2, 0.2, 0.2, 1).
            return D2D.GetInput(0).XXXW;
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXXXWShader>(effectImpl);
        }

        static IPixelShaderTransformImpl IPixelShader<SwizzleXXXWShader>.CreateTransform(in SwizzleXXXWShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleXXXWShader>(in shader);
        }
    }
}
