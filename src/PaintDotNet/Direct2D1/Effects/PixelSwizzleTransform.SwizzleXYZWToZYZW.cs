/*
 * Defines Direct2D pixel shader effects, built with ComputeSharp, that rearrange a pixel's color
 * channels while leaving alpha in place. Each shader struct supplies an Execute body for the
 * per-pixel swizzle, a default transform, and a stdcall factory that Direct2D can call through a
 * function pointer to create an effect instance. The attributes declare one input read with point
 * filtering and trivial sampling, so each output pixel depends only on the input pixel at the same
 * position.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using static ComputeSharp.D2D1.D2D;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class PixelSwizzleTransform
{
    internal readonly partial struct SwizzleXYZWShader : IPixelShader<SwizzleXYZWShader>
    {
        /// <summary>
        /// Marked unmanaged-callable with stdcall so native Direct2D code can invoke it; the int it
        /// returns is the status code from CreateEffectUnsafe.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSwizzleXYZWEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXYZWShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYYZWShader : IPixelShader<SwizzleYYZWShader>
    {
        /// <summary>
        /// Uses the library's default transform, with no custom mapping of input or output
        /// rectangles.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYYZWShader>.CreateTransform(in SwizzleYYZWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleYYZWShader>(in shader);

        public Float4 Execute()
        {
            // Copies green into red: an input of (0.1, 0.2, 0.3, 0.4) yields (0.2, 0.2, 0.3, 0.4).
            return GetInput(0).YYZW;
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSwizzleYYZWEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYYZWShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZYZWShader : IPixelShader<SwizzleZYZWShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleZYZWShader>.CreateTransform(in SwizzleZYZWShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleZYZWShader>(in shader);

        public Float4 Execute()
        {
            // Copies blue into red: an input of (0.1, 0.2, 0.3, 0.4) yields (0.3, 0.2, 0.3, 0.4).
            return GetInput(0).ZYZW;
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateSwizzleZYZWEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZYZWShader>(effectImpl);
        }
    }
}
