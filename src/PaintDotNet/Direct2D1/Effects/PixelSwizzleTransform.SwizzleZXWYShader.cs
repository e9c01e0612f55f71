/*
 * Outputs each pixel's channels in Z, X, W, Y order, reading only the input pixel at the same
 * position. Native code can create the effect through a stdcall entry point.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

internal static unsafe partial class PixelSwizzleTransform
{
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZXWYShader
        : IPixelShader<SwizzleZXWYShader>
    {
        public Float4 Execute()
        {
            // Input (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.1, 0.4, 0.2); all four channels are kept
            // and only reordered.
            return D2D.GetInput(0).ZXWY;
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        internal static int CreateZXWYEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZXWYShader>(effectImpl);
        }
    }
}
