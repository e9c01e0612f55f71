/*
 * Defines three Direct2D pixel shaders that each rebuild every pixel of their single input by
 * reordering or repeating its channels. Each shader struct pairs an Execute body, which runs once
 * per output pixel, with a stdcall entry point that native Direct2D can call to create the effect
 * through ComputeSharp.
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
    internal readonly partial struct SwizzleWXXWShader : IPixelShader<SwizzleWXXWShader>, IPixelShader, ID2D1PixelShader
    {
        public Float4 Execute()
        {
            // The output is (w, x, x, w) of the input sample: alpha fills the first and last
            // channels, x fills the middle two, and y and z are dropped.
            return D2D.GetInput(0).WXXW;
        }

        /// <summary>
        /// The unmanaged stdcall signature lets native code call this as an effect factory; it
        /// writes the new effect through effectImpl and returns CreateEffectUnsafe's int status.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateWXXWEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleWXXWShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXYXWShader : IPixelShader<SwizzleXYXWShader>, IPixelShader, ID2D1PixelShader
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleXYXWShader>.CreateTransform(in SwizzleXYXWShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Keeps x, y and alpha and overwrites z with x, so the input (0.1, 0.2, 0.3, 1) yields
            // (0.1, 0.2, 0.1, 1).
            return D2D.GetInput(0).XYXW;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateXYXWEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXYXWShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYYXWShader : IPixelShader<SwizzleYYXWShader>, IPixelShader, ID2D1PixelShader
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleYYXWShader>.CreateTransform(in SwizzleYYXWShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // The input (0.1, 0.2, 0.3, 1) yields (0.2, 0.2, 0.1, 1): y fills the first two
            // channels and x moves to the third.
            return D2D.GetInput(0).YYXW;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateYYXWEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYYXWShader>(effectImpl);
        }
    }
}
