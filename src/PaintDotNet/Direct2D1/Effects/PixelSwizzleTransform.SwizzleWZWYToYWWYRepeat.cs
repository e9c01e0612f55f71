/*
 * Defines three single-input Direct2D pixel shaders through ComputeSharp that rebuild each input
 * pixel from its own channels in a new order. Point filtering and trivial sampling tie each output
 * pixel to the input pixel at the same position. The WZWY and XWWY shaders expose native stdcall
 * factory functions that create an effect instance for the shader type. The XWWY and YWWY shaders
 * supply the library's default transform.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using interop = ComputeSharp.D2D1.Interop;

namespace PaintDotNet.Direct2D1.Effects
{
    internal static partial class PixelSwizzleTransform
    {
        [D2DGeneratedPixelShaderDescriptor]
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        internal readonly partial struct SwizzleWZWYShader
            : IPixelShader<SwizzleWZWYShader>
        {
            /// <summary>
            /// Reads channels w, z, w, y of the input pixel, so (x,y,z,w) = (0.1,0.2,0.3,0.4)
            /// becomes (0.4,0.3,0.4,0.2), with w copied into two slots.
            /// </summary>
            public Float4 Execute()
            {
                return D2D.GetInput(0).WZWY;
            }

            /// <summary>
            /// Native code can call this only through a function pointer, using the stdcall
            /// convention. It writes the new effect through effectImpl and returns the library's
            /// int status.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateWzwyEffect(void** effectImpl)
            {
                return interop.D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleWZWYShader>(effectImpl);
            }
        }

        [D2DGeneratedPixelShaderDescriptor]
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        internal readonly partial struct SwizzleXWWYShader
            : IPixelShader<SwizzleXWWYShader>
        {
            /// <summary>
            /// Explicit interface implementation, so the transform is reached only through
            /// IPixelShader and not as a member of the struct.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<SwizzleXWWYShader>.CreateTransform(in SwizzleXWWYShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            public Float4 Execute()
            {
                // (0.1,0.2,0.3,0.4) becomes (0.1,0.4,0.4,0.2), so x is kept and w is repeated.
                return D2D.GetInput(0).XWWY;
            }

            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateXwwyEffect(void** effectImpl)
            {
                return interop.D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXWWYShader>(effectImpl);
            }
        }

        [D2DGeneratedPixelShaderDescriptor]
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        internal readonly partial struct SwizzleYWWYShader
            : IPixelShader<SwizzleYWWYShader>
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleYWWYShader>.CreateTransform(in SwizzleYWWYShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            public Float4 Execute()
            {
                // (0.1,0.2,0.3,0.4) becomes (0.2,0.4,0.4,0.2), so y fills both outer slots and w
                // both inner ones.
                return D2D.GetInput(0).YWWY;
            }
        }
    }
}
