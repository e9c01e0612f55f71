/*
 * Defines Direct2D pixel shaders that each read one input pixel and reorder its color channels,
 * plus native entry points that create each shader as a Direct2D effect. For each shader,
 * CreateTransform returns the transform from PixelShaderTransforms.CreateDefault, Execute computes
 * the output color, and the Create…Effect function passes effectImpl to
 * D2D1PixelShaderEffect.CreateEffectUnsafe and returns its status code.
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
        internal readonly partial struct SwizzleXZWZShader : IPixelShader<SwizzleXZWZShader>
        {
            /// <summary>
            /// UnmanagedCallersOnly with stdcall means this can only be reached through a function
            /// pointer, as from native code, not by a direct managed call.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateXZWZEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXZWZShader>(effectImpl);
            }
        }

        [D2DInputCount(1)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DInputSimple(0)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        internal readonly partial struct SwizzleYZWZShader : IPixelShader<SwizzleYZWZShader>
        {
            /// <summary>
            /// The attributes above declare one input, read only at the current pixel with point
            /// filtering, so the effect can use trivial sampling.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<SwizzleYZWZShader>.CreateTransform(in SwizzleYZWZShader shader)
            {
                return PixelShaderTransforms.CreateDefault(shader);
            }

            public Float4 Execute()
            {
                // Input (0.1, 0.2, 0.3, 0.4) as XYZW gives (0.2, 0.3, 0.4, 0.3).
                return D2D.GetInput(0).YZWZ;
            }

            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateYZWZEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYZWZShader>(effectImpl);
            }
        }

        [D2DInputCount(1)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DInputSimple(0)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        internal readonly partial struct SwizzleZZWZShader : IPixelShader<SwizzleZZWZShader>
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleZZWZShader>.CreateTransform(in SwizzleZZWZShader shader)
            {
                return PixelShaderTransforms.CreateDefault(shader);
            }

            public Float4 Execute()
            {
                // Input (0.1, 0.2, 0.3, 0.4) gives (0.3, 0.3, 0.4, 0.3), so blue fills the first,
                // second and fourth channels.
                return D2D.GetInput(0).ZZWZ;
            }

            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateZZWZEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZZWZShader>(effectImpl);
            }
        }
    }
}
