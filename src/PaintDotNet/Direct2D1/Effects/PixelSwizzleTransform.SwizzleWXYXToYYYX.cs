/*
 * Defines Direct2D pixel shaders that reorder the four channels of one input pixel, plus
 * native-callable factories that create an effect for a given shader type. Each factory passes its
 * out-pointer to the ComputeSharp effect creator and returns that call's integer result. Point
 * filtering with trivial sampling makes each output pixel read only its matching input pixel.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class PixelSwizzleTransform
{
    internal readonly partial struct SwizzleWXYXShader
    {
        /// <summary>
        /// Stdcall and unmanaged-callers-only let native code call this through a function pointer;
        /// the new effect is written through effectImpl.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateWXYXEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleWXYXShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXYYXShader
        : IPixelShader<SwizzleXYYXShader>, IPixelShader, ID2D1PixelShader
    {
        /// <summary>
        /// Uses the library's default transform built from this shader instance.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXYYXShader>.CreateTransform(in SwizzleXYYXShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Output takes input x, y, y, x, so (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.2, 0.2, 0.1).
            return D2D.GetInput(0).XYYX;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateXYYXEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXYYXShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYYYXShader
        : IPixelShader<SwizzleYYYXShader>, IPixelShader, ID2D1PixelShader
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleYYYXShader>.CreateTransform(in SwizzleYYYXShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // The first three channels copy input y and the last copies x, so (0.1, 0.2, 0.3, 0.4)
            // becomes (0.2, 0.2, 0.2, 0.1).
            return D2D.GetInput(0).YYYX;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateYYYXEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYYYXShader>(effectImpl);
        }
    }
}
