/*
 * Three Direct2D pixel shaders each read the current pixel of their single input and return a
 * reordered copy of its four components. Each shader gets Direct2D's default transform. WZYZ and
 * ZZYZ also expose an unmanaged factory that native Direct2D can call to create the effect.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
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
    internal readonly partial struct SwizzleXWYZShader : IPixelShader<SwizzleXWYZShader>
    {
        /// <summary>
        /// The input is simple and point-sampled, and sampling is trivial, so the default transform
        /// is enough and needs no custom rectangle mapping.
        /// </summary>
        static IPixelShaderTransformImpl IPixelShader<SwizzleXWYZShader>.CreateTransform(in SwizzleXWYZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleXWYZShader>(in shader);

        public Float4 Execute()
        {
            // Components are output as x, w, y, z, so an input of (1, 2, 3, 4) becomes (1, 4, 2,
            // 3).
            return D2D.GetInput(0).XWYZ;
        }
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleWZYZShader : IPixelShader<SwizzleWZYZShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleWZYZShader>.CreateTransform(in SwizzleWZYZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleWZYZShader>(in shader);

        public Float4 Execute()
        {
            // Component z fills two slots and x is dropped, so (1, 2, 3, 4) becomes (4, 3, 2, 3).
            return D2D.GetInput(0).WZYZ;
        }

        /// <summary>
        /// Stdcall entry point shaped like a Direct2D effect factory; it writes the new effect to
        /// effectImpl and returns an HRESULT.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateWZYZEffect(void** effectImpl)
            => D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleWZYZShader>(effectImpl);
    }

    [D2DInputCount(1)]
    [D2DInputSimple(0)]
    [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
    [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
    [D2DGeneratedPixelShaderDescriptor]
    internal readonly partial struct SwizzleZZYZShader : IPixelShader<SwizzleZZYZShader>
    {
        static IPixelShaderTransformImpl IPixelShader<SwizzleZZYZShader>.CreateTransform(in SwizzleZZYZShader shader)
            => PixelShaderTransforms.CreateDefault<SwizzleZZYZShader>(in shader);

        public Float4 Execute()
        {
            // Component z fills three slots, so (1, 2, 3, 4) becomes (3, 3, 2, 3).
            return D2D.GetInput(0).ZZYZ;
        }

        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        internal static unsafe int CreateZZYZEffect(void** effectImpl)
            => D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZZYZShader>(effectImpl);
    }
}
