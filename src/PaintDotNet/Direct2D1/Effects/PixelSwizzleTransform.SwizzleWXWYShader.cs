/*
 * Builds each output pixel from its own input channels in W, X, W, Y order, reading only the input
 * pixel at the same position. Native code can call the stdcall entry point to create an effect
 * from this shader.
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
    internal readonly partial struct SwizzleWXWYShader
        : IPixelShader<SwizzleWXWYShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleWXWYShader>.CreateTransform(in SwizzleWXWYShader shader)
        {
            return PixelShaderTransforms.CreateDefault(in shader);
        }

        public Float4 Execute()
        {
            // Input (0.1, 0.2, 0.3, 0.4) becomes (0.4, 0.1, 0.4, 0.2): W fills two channels and Z
            // is dropped.
            return D2D.GetInput(0).WXWY;
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        internal static int CreateWXWYEffect(void** effectImpl)
        {
            // Writes the new effect through effectImpl and passes back the int status from
            // CreateEffectUnsafe.
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleWXWYShader>(effectImpl);
        }
    }
}
