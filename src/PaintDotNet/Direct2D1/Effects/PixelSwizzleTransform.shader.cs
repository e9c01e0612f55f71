/*
 * Defines Direct2D pixel shaders, via ComputeSharp, that read one input pixel and reorder its
 * channels, plus stdcall entry points native code can call to create a shader as an effect. Each
 * Execute runs per pixel on the single input sampled at the same position, and each create
 * function writes the new effect through the supplied pointer and returns its int status.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects;

internal static partial class PixelSwizzleTransform
{
    internal readonly partial struct SwizzleXYXXShader
    {
        /// <summary>
        /// UnmanagedCallersOnly means this can only be reached through a function pointer from
        /// native code, not called directly from C#.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateXYXXEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXYXXShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleYYXXShader : IPixelShader<SwizzleYYXXShader>
    {
        /// <summary>
        /// Uses the library's default transform, matching the single simple input the attributes
        /// declare.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleYYXXShader>.CreateTransform(in SwizzleYYXXShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleYYXXShader>(in shader);
        }

        public Float4 Execute()
        {
            // An input of (0.1, 0.2, 0.3, 0.4) yields (0.2, 0.2, 0.1, 0.1); Z and W are dropped.
            return D2D.GetInput(0).YYXX;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateYYXXEffect(void** effectImpl)
        {
            return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYYXXShader>(effectImpl);
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZYXXShader : IPixelShader<SwizzleZYXXShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleZYXXShader>.CreateTransform(in SwizzleZYXXShader shader)
        {
            return PixelShaderTransforms.CreateDefault<SwizzleZYXXShader>(in shader);
        }

        public Float4 Execute()
        {
            // X and Z trade places and the original X also fills W, so (0.1, 0.2, 0.3, 0.4)
            // becomes (0.3, 0.2, 0.1, 0.1).
            return D2D.GetInput(0).ZYXX;
        }
    }
}
