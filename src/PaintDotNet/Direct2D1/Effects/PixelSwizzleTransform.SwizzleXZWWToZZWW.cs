/*
 * Defines three single-input Direct2D pixel shaders that reorder each input pixel's channels,
 * using point sampling and one-to-one pixel mapping. Each Execute reads input 0 at the current
 * position and copies W into both of the last two channels. The XZWW and YZWW shaders also expose
 * stdcall factory entry points that native code can call through a function pointer to create an
 * effect instance.
 */
#nullable enable

using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Descriptors;
using ComputeSharp.D2D1.Interop;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Reflection.Metadata;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal static partial class PixelSwizzleTransform
    {
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        internal readonly partial struct SwizzleXZWWShader : IPixelShader<SwizzleXZWWShader>
        {
            /// <summary>
            /// For example, an input of (0.1, 0.2, 0.3, 0.4) becomes (0.1, 0.3, 0.4, 0.4).
            /// </summary>
            public Float4 Execute() => D2D.GetInput(0).XZWW;

            /// <summary>
            /// This attribute makes the method callable only from native code, through its address;
            /// the int returned by CreateEffectUnsafe is passed back unchanged.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateXZWWEffect(void** effectImpl)
                => D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXZWWShader>(effectImpl);
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        internal readonly partial struct SwizzleYZWWShader : IPixelShader<SwizzleYZWWShader>
        {
            /// <summary>
            /// Supplies the default transform from PixelShaderTransforms.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<SwizzleYZWWShader>.CreateTransform(in SwizzleYZWWShader shader)
                => PixelShaderTransforms.CreateDefault(in shader);

            public Float4 Execute() => D2D.GetInput(0).YZWW;

            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateYZWWEffect(void** effectImpl)
                => D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYZWWShader>(effectImpl);
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        internal readonly partial struct SwizzleZZWWShader : IPixelShader<SwizzleZZWWShader>
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleZZWWShader>.CreateTransform(in SwizzleZZWWShader shader)
                => PixelShaderTransforms.CreateDefault(in shader);

            /// <summary>
            /// For example, (0.1, 0.2, 0.3, 0.4) becomes (0.3, 0.3, 0.4, 0.4).
            /// </summary>
            public Float4 Execute() => D2D.GetInput(0).ZZWW;
        }
    }
}
