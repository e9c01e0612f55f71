/*
 * Defines three Direct2D pixel shaders. Each reads one pixel from its single input and returns the
 * components reordered, with X, Y or Z first, then W, Y and Z. The attributes declare one simple
 * input with point filtering and trivial sampling, so each output pixel depends only on the input
 * pixel at the same position. Each shader gets its transform from the shared default factory, and
 * the first two also expose a native stdcall entry point that creates the effect.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.Direct2D1.Effects.PixelShaders;

namespace PaintDotNet.Direct2D1.Effects
{
    internal static partial class PixelSwizzleTransform
    {
        [D2DInputCount(1), D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleXWYZShader
            : IPixelShader<SwizzleXWYZShader>
        {
            public Float4 Execute()
            {
                // Worked example: input (0.1, 0.2, 0.3, 0.4) gives (0.1, 0.4, 0.2, 0.3), so W
                // moves into the second slot and Y and Z shift right.
                return D2D.GetInput(0).XWYZ;
            }

            static IPixelShaderTransformImpl IPixelShader<SwizzleXWYZShader>.CreateTransform(in SwizzleXWYZShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            /// <summary>
            /// Native code calls this with the stdcall convention; CreateEffectUnsafe writes the
            /// new effect through effectImpl and its int result is passed back unchanged.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateSwizzleXWYZEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXWYZShader>(effectImpl);
            }
        }

        [D2DInputCount(1), D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleYWYZShader
            : IPixelShader<SwizzleYWYZShader>
        {
            public Float4 Execute()
            {
                // With input (0.1, 0.2, 0.3, 0.4) this gives (0.2, 0.4, 0.2, 0.3); Y appears
                // twice.
                return D2D.GetInput(0).YWYZ;
            }

            static IPixelShaderTransformImpl IPixelShader<SwizzleYWYZShader>.CreateTransform(in SwizzleYWYZShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateSwizzleYWYZEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYWYZShader>(effectImpl);
            }
        }

        [D2DInputCount(1), D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleZWYZShader
            : IPixelShader<SwizzleZWYZShader>
        {
            public Float4 Execute()
            {
                // With input (0.1, 0.2, 0.3, 0.4) this gives (0.3, 0.4, 0.2, 0.3); Z appears in
                // the first and last slots.
                return D2D.GetInput(0).ZWYZ;
            }

            static IPixelShaderTransformImpl IPixelShader<SwizzleZWYZShader>.CreateTransform(in SwizzleZWYZShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }
        }
    }
}
