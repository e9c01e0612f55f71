/*
 * Defines three single-input Direct2D pixel shaders that rearrange a pixel's channels. Each reads
 * only the pixel at its own position of input 0 with point filtering and returns a reordered
 * Float4. In every one, the output's last component (w) comes from the input's y component. Two of
 * the structs also expose an unmanaged stdcall factory that builds a Direct2D effect instance
 * around the shader.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects
{
    internal static partial class PixelSwizzleTransform
    {
        [D2DGeneratedPixelShaderDescriptor]
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        internal readonly partial struct SwizzleXZXYShader : IPixelShader<SwizzleXZXYShader>
        {
            /// <summary>
            /// Returns the input as (x, z, x, y); for example, (0.1, 0.2, 0.3, 0.4) becomes (0.1,
            /// 0.3, 0.1, 0.2).
            /// </summary>
            public Float4 Execute() => D2D.GetInput(0).XZXY;

            /// <summary>
            /// Called from native code with the stdcall convention, so it takes only raw pointers
            /// and returns an int status.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
                => D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXZXYShader>(effectImpl);
        }

        [D2DGeneratedPixelShaderDescriptor]
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        internal readonly partial struct SwizzleYZXYShader
            : IPixelShader<SwizzleYZXYShader>
        {
            /// <summary>
            /// Explicit static interface implementation that hands this shader instance to the
            /// default pixel-shader transform.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<SwizzleYZXYShader>.CreateTransform(in SwizzleYZXYShader shader)
                => PixelShaderTransforms.CreateDefault(in shader);

            /// <summary>
            /// Returns (0.1, 0.2, 0.3, 0.4) as (0.2, 0.3, 0.1, 0.2).
            /// </summary>
            public Float4 Execute() => D2D.GetInput(0).YZXY;

            /// <summary>
            /// Writes the new effect object through effectImpl.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateEffect(void** effectImpl)
                => D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYZXYShader>(effectImpl);
        }

        [D2DGeneratedPixelShaderDescriptor]
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        internal readonly partial struct SwizzleZZXYShader
            : IPixelShader<SwizzleZZXYShader>
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleZZXYShader>.CreateTransform(in SwizzleZZXYShader shader)
                => PixelShaderTransforms.CreateDefault(in shader);

            /// <summary>
            /// Duplicates z into both leading components, so (0.1, 0.2, 0.3, 0.4) becomes (0.3,
            /// 0.3, 0.1, 0.2).
            /// </summary>
            public Float4 Execute() => D2D.GetInput(0).ZZXY;
        }
    }
}
