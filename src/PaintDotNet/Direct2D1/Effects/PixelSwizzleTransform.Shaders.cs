/*
 * Defines three single-input Direct2D pixel shaders that reorder the four channels of each input
 * pixel. Each samples with point filtering and trivial sampling, so every output pixel reads only
 * its own input pixel. Each shader's CreateTransform hands it to the default pixel-shader
 * transform. Two shaders also expose a stdcall entry point that native code can call to create an
 * effect built from that shader.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

#pragma warning disable SA1201 // Elements should appear in the correct order
internal static partial class PixelSwizzleTransform
#pragma warning restore SA1201 // Elements should appear in the correct order
{
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleXYWZShader : IPixelShader<SwizzleXYWZShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleXYWZShader>.CreateTransform(in SwizzleXYWZShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleXYWZShader>(in shader);
        }

        public Float4 Execute()
        {
            // X and Y stay in place while Z and W trade places, so (0.1, 0.2, 0.3, 1.0) becomes
            // (0.1, 0.2, 1.0, 0.3).
            return D2D.GetInput(0).XYWZ;
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWXWZShader : IPixelShader<SwizzleWXWZShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleWXWZShader>.CreateTransform(in SwizzleWXWZShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleWXWZShader>(in shader);
        }

        public Float4 Execute()
        {
            // W fills both the first and third slots, so (0.1, 0.2, 0.3, 1.0) becomes (1.0, 0.1,
            // 1.0, 0.3).
            return D2D.GetInput(0).WXWZ;
        }

        /// <summary>
        /// UnmanagedCallersOnly with stdcall means this method can only be reached through a native
        /// function pointer, not called from managed code.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateWxwzEffect(void** effectImpl)
        {
            // The created effect is written through effectImpl, and the int status goes straight
            // back to the native caller.
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleWXWZShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZXWZShader : IPixelShader<SwizzleZXWZShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleZXWZShader>.CreateTransform(in SwizzleZXWZShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleZXWZShader>(in shader);
        }

        public Float4 Execute()
        {
            // Z fills the first and last slots, so (0.1, 0.2, 0.3, 1.0) becomes (0.3, 0.1, 1.0,
            // 0.3).
            return D2D.GetInput(0).ZXWZ;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateZxwzEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZXWZShader>(effectImpl);
        }
    }
}
