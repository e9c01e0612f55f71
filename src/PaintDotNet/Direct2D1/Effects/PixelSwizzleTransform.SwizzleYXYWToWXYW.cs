/*
 * Defines Direct2D pixel shaders that each read one input pixel and return its channels in a new
 * order, keeping alpha in the last slot. Each struct declares one simple input, sampled with point
 * filtering and trivial sampling, so it reads only the pixel at its own output position.
 * CreateTransform hands the shader to the default ComputeSharp transform. Two structs also export
 * a stdcall CreateEffect entry point for native code to instantiate the effect.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class PixelSwizzleTransform
{
    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYXYWShader
        : IPixelShader<SwizzleYXYWShader>
    {
        /// <summary>
        /// Uses the default transform, since a per-pixel swizzle does not change the input or
        /// output rectangles.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYXYWShader>.CreateTransform(in SwizzleYXYWShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleYXYWShader>(in shader);
        }

        public Float4 Execute()
        {
            // For an input of (0.1, 0.2, 0.3, 0.4) this returns (0.2, 0.1, 0.2, 0.4): green is
            // duplicated, and red moves into the second slot.
            return D2D.GetInput(0).YXYW;
        }

        /// <summary>
        /// UnmanagedCallersOnly with stdcall lets native code call this method through a function
        /// pointer. The returned int is the result code from CreateEffectUnsafe.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYXYWShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZXYWShader
        : IPixelShader<SwizzleZXYWShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleZXYWShader>.CreateTransform(in SwizzleZXYWShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleZXYWShader>(in shader);
        }

        public Float4 Execute()
        {
            // For (0.1, 0.2, 0.3, 0.4) this returns (0.3, 0.1, 0.2, 0.4), rotating the first three
            // channels.
            return D2D.GetInput(0).ZXYW;
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZXYWShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWXYWShader
        : IPixelShader<SwizzleWXYWShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleWXYWShader>.CreateTransform(in SwizzleWXYWShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleWXYWShader>(in shader);
        }

        public Float4 Execute()
        {
            // For (0.1, 0.2, 0.3, 0.4) this returns (0.4, 0.1, 0.2, 0.4), so alpha fills both the
            // first and last slots.
            return D2D.GetInput(0).WXYW;
        }
    }
}
