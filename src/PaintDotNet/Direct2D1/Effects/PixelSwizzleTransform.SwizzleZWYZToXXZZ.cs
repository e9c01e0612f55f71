/*
 * Declares single-input Direct2D pixel shaders that reorder the channels of each input pixel,
 * using point filtering and trivial sampling so each output pixel reads only its matching input
 * pixel. Some shaders expose an unmanaged stdcall entry point that asks ComputeSharp to build a
 * native effect instance, and the WWYZ and XXZZ shaders hand transform creation to the default
 * pixel-shader transform.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class PixelSwizzleTransform
{
    [D2DInputCount(1), D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint), D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZWYZShader
        : IPixelShader<SwizzleZWYZShader>, ID2D1PixelShader
    {
        /// <summary>
        /// Stdcall and unmanaged-callers-only so native code can invoke it through a function
        /// pointer; the new effect is written through effectImpl and the int status is passed back
        /// unchanged.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return ComputeSharp.D2D1.Interop.D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZWYZShader>(effectImpl);
        }
    }

    [D2DInputCount(1), D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint), D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWWYZShader
        : IPixelShader<SwizzleWWYZShader>, ID2D1PixelShader
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleWWYZShader>.CreateTransform(in SwizzleWWYZShader shader)
        {
            // No custom mapping is needed because each output pixel depends only on the same input
            // pixel.
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Example: input (x,y,z,w) = (0.1, 0.2, 0.3, 0.4) yields (0.4, 0.4, 0.2, 0.3).
            return D2D.GetInput(0).WWYZ;
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return ComputeSharp.D2D1.Interop.D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleWWYZShader>(effectImpl);
        }
    }

    [D2DInputCount(1), D2DInputSimple(0), D2DInputDescription(0, D2D1Filter.MinMagMipPoint), D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXXZZShader
        : IPixelShader<SwizzleXXZZShader>, ID2D1PixelShader
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleXXZZShader>.CreateTransform(in SwizzleXXZZShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Example: input (0.1, 0.2, 0.3, 0.4) yields (0.1, 0.1, 0.3, 0.3).
            return D2D.GetInput(0).XXZZ;
        }
    }
}
