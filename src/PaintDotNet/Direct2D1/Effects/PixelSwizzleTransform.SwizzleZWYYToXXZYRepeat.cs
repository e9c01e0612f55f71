/*
 * Defines three single-input Direct2D pixel shaders, each of which reorders the four channels of
 * every input pixel. Two of them also expose factory functions that native code can call to create
 * a Direct2D effect wrapping the shader. The attributes declare one simple input read with point
 * filtering and trivial sampling, so each output pixel depends only on the input pixel at the same
 * position. ComputeSharp's generated shader descriptor completes each partial struct.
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
    internal readonly partial struct SwizzleXXZYShader : IPixelShader<SwizzleXXZYShader>
    {
        /// <summary>
        /// Supplies the effect's transform by delegating to ComputeSharp's default transform for
        /// this shader, passing the shader value by reference.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXXZYShader>.CreateTransform(in SwizzleXXZYShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleXXZYShader>(in shader);
        }

        public Float4 Execute()
        {
            Float4 c = D2D.GetInput(0);
            // Output channels are (x, x, z, y) of the input, e.g. input (0.1, 0.2, 0.3, 0.4)
            // yields (0.1, 0.1, 0.3, 0.2), dropping w.
            var ret = c.XXZY;
            return ret;
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWWYYShader : IPixelShader<SwizzleWWYYShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleWWYYShader>.CreateTransform(in SwizzleWWYYShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleWWYYShader>(in shader);
        }

        public Float4 Execute()
        {
            Float4 c = D2D.GetInput(0);
            // Produces (w, w, y, y): input (0.1, 0.2, 0.3, 0.4) yields (0.4, 0.4, 0.2, 0.2), so x
            // and z are dropped.
            var ret = c.WWYY;
            return ret;
        }

        /// <summary>
        /// The stdcall convention and UnmanagedCallersOnly let this method be handed to native code
        /// as an unmanaged function pointer; the created effect is written through effectImpl, and
        /// the returned integer is ComputeSharp's status result.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSwizzleWWYYEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleWWYYShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZWYYShader : IPixelShader<SwizzleZWYYShader>
    {
        public Float4 Execute()
        {
            Float4 c = D2D.GetInput(0);
            // Produces (z, w, y, y): input (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.4, 0.2, 0.2).
            var ret = c.ZWYY;
            return ret;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSwizzleZWYYEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZWYYShader>(effectImpl);
        }
    }
}
