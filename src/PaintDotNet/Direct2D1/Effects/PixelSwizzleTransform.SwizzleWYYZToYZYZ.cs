using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.Direct2D1.Effects
{
    internal static partial class PixelSwizzleTransform
    {
        /// <summary>
        /// A pixel shader that could return <see
        /// cref="Float4">(v.w, v.y, v.y, v.z)</see> in the <see
        /// cref="Execute"/> method where <c>v</c> is the pixel value for each
        /// pixel <see cref="Execute"/> was invoked upon.
        /// </summary>
        internal readonly partial struct SwizzleWYYZShader
        {
            /// <summary>
            /// Direct2D calls this factory from native code through a function pointer, so it must
            /// be unmanaged-callable with the stdcall convention and take only blittable arguments.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateWYYZEffect(void** effectImpl)
            {
                // Returns an HRESULT rather than throwing, since exceptions must not cross the
                // native boundary; the created effect is written through effectImpl.
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleWYYZShader>(effectImpl);
            }
        }

        /// <summary>
        /// A pixel shader that could return <see
        /// cref="Float4">(v.x, v.z, v.y, v.z)</see> in the <see
        /// cref="Execute"/> method where <c>v</c> is the pixel value for each
        /// pixel <see cref="Execute"/> was invoked upon.
        /// </summary>
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleXZYZShader
            : IPixelShader<SwizzleXZYZShader>,
              ID2D1PixelShader
        {
            /// <summary>
            /// The shader keeps no state of its own, so the default transform, mapping each output
            /// pixel to the same input pixel, is enough.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<SwizzleXZYZShader>.CreateTransform(in SwizzleXZYZShader shader)
            {
                return PixelShaderTransforms.CreateDefault<SwizzleXZYZShader>(in shader);
            }

            public Float4 Execute()
            {
                // Each output channel copies an input channel unchanged: for input (0.1, 0.2, 0.3,
                // 0.4) this yields (0.1, 0.3, 0.2, 0.3), so the input's w channel is dropped.
                return D2D.GetInput(0).XZYZ;
            }

            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateXZYZEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXZYZShader>(effectImpl);
            }
        }

        /// <summary>
        /// A pixel shader that could return <see
        /// cref="Float4">(v.y, v.z, v.y, v.z)</see> in the <see
        /// cref="Execute"/> method where <c>v</c> is the pixel value for each
        /// pixel <see cref="Execute"/> was invoked upon.
        /// </summary>
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleYZYZShader
            : IPixelShader<SwizzleYZYZShader>,
              ID2D1PixelShader
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleYZYZShader>.CreateTransform(in SwizzleYZYZShader shader)
            {
                return PixelShaderTransforms.CreateDefault<SwizzleYZYZShader>(in shader);
            }

            public Float4 Execute()
            {
                // For input (0.1, 0.2, 0.3, 0.4) this yields (0.2, 0.3, 0.2, 0.3); the x and w
                // channels are discarded.
                return D2D.GetInput(0).YZYZ;
            }

            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateYZYZEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYZYZShader>(effectImpl);
            }
        }
    }
}
