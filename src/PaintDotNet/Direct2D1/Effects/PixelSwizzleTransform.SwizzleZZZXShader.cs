using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

partial class PixelSwizzleTransform
{
    /// <summary>
    /// Swizzles the input, replacing its red, green, and blue channels with its blue channel, and its alpha channel with its red channel.
    /// </summary>
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZZZXShader : IPixelShader<SwizzleZZZXShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleZZZXShader>.CreateTransform(in SwizzleZZZXShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleZZZXShader>(in shader);
        }

        /// <inheritdoc/>
        public Float4 Execute()
        {
            Float4 input = D2D.GetInput(0);
            // Output channels are taken from (b, b, b, r). For example, input (0.2, 0.4, 0.6, 1.0)
            // becomes (0.6, 0.6, 0.6, 0.2).
            return input.ZZZX;
        }

        /// <summary>
        /// Direct2D calls this as a native stdcall factory, so it must stay static and report
        /// failure through the returned HRESULT instead of throwing.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZZZXShader>(effectImpl);
        }
    }
}
