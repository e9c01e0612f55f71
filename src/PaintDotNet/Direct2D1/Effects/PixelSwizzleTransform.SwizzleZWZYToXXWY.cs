/*
 * Defines three single-input Direct2D pixel shaders that each reorder or duplicate the four
 * channels of an input pixel. Point filtering and trivial sampling mean each output pixel reads
 * only the input pixel at its own position. CreateTransform wraps a shader value in a default
 * transform. The first two shaders also expose stdcall entry points that native code can call to
 * create the effect.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System;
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
        internal readonly partial struct SwizzleZWZYShader : IPixelShader<SwizzleZWZYShader>, IPixelShader, ID2D1PixelShader
        {
            /// <summary>
            /// Static interface member, so it is reached through the generic IPixelShader&lt;T&gt;
            /// type rather than through an instance.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<SwizzleZWZYShader>.CreateTransform(in SwizzleZWZYShader shader)
            {
                return PixelShaderTransforms.CreateDefault<SwizzleZWZYShader>(in shader);
            }

            public Float4 Execute()
            {
                var input = D2D.GetInput(0);
                // Input (x,y,z,w) = (0.1,0.2,0.3,0.4) yields (0.3,0.4,0.3,0.2).
                return input.ZWZY;
            }

            /// <summary>
            /// UnmanagedCallersOnly lets native code call this through a function pointer. The int
            /// result from CreateEffectUnsafe is returned unchanged.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateSwizzleZWZYEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZWZYShader>(effectImpl);
            }
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        internal readonly partial struct SwizzleWWZYShader : IPixelShader<SwizzleWWZYShader>, IPixelShader, ID2D1PixelShader
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleWWZYShader>.CreateTransform(in SwizzleWWZYShader shader)
            {
                return PixelShaderTransforms.CreateDefault<SwizzleWWZYShader>(in shader);
            }

            public Float4 Execute()
            {
                var input = D2D.GetInput(0);
                // Input (0.1,0.2,0.3,0.4) yields (0.4,0.4,0.3,0.2).
                return input.WWZY;
            }

            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateSwizzleWWZYEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleWWZYShader>(effectImpl);
            }
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        internal readonly partial struct SwizzleXXWYShader : IPixelShader<SwizzleXXWYShader>, IPixelShader, ID2D1PixelShader
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleXXWYShader>.CreateTransform(in SwizzleXXWYShader shader)
            {
                return PixelShaderTransforms.CreateDefault<SwizzleXXWYShader>(in shader);
            }

            public Float4 Execute()
            {
                var input = D2D.GetInput(0);
                // Input (0.1,0.2,0.3,0.4) yields (0.1,0.1,0.4,0.2).
                return input.XXWY;
            }
        }
    }
}
