/*
 * Defines single-input Direct2D pixel shaders that rearrange the channels of each input pixel into
 * the YZZY, ZZZY and WZZY orders. Each shader samples its input with point filtering and trivial
 * sampling, so every output pixel comes from the input pixel at the same position. Each shader
 * builds its transform with the shared default pixel shader transform. The YZZY and ZZZY shaders
 * also expose a native stdcall entry point that creates the Direct2D effect for their shader type.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using ComputeSharp.D2D1.Interop;
using PaintDotNet.ComputeSharpInterop;
using PaintDotNet.Direct2D1.Interop;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Direct2D1.Effects
{
    internal static partial class PixelSwizzleTransform
    {
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleYZZYShader
            : IPixelShader<SwizzleYZZYShader>
        {
            /// <summary>
            /// Builds the transform with the shared default helper, passing the shader by readonly
            /// reference.
            /// </summary>
            static
            IPixelShaderTransformImpl? IPixelShader<SwizzleYZZYShader>.CreateTransform(
                in SwizzleYZZYShader shader)
            {
                return
                    PixelShaderTransforms.CreateDefault<SwizzleYZZYShader>(
                        in shader);
            }

            public Float4 Execute()
            {
                // For an input of (0.1, 0.2, 0.3, 0.4), this returns (0.2, 0.3, 0.3, 0.2), so the
                // original X and W channels are dropped.
                return D2D.GetInput(0).YZZY;
            }

            /// <summary>
            /// Callable from native code. The created effect is written through effectImpl, and the
            /// int status from CreateEffectUnsafe is returned unchanged.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateYzzyEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleYZZYShader>(effectImpl);
            }
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleZZZYShader
            : IPixelShader<SwizzleZZZYShader>
        {
            static
            IPixelShaderTransformImpl? IPixelShader<SwizzleZZZYShader>.CreateTransform(
                in SwizzleZZZYShader shader)
            {
                return
                    PixelShaderTransforms.CreateDefault<SwizzleZZZYShader>(
                        in shader);
            }

            public Float4 Execute()
            {
                // For an input of (0.1, 0.2, 0.3, 0.4), this returns (0.3, 0.3, 0.3, 0.2).
                return D2D.GetInput(0).ZZZY;
            }

            [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateZzzyEffect(void** effectImpl)
            {
                return D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleZZZYShader>(effectImpl);
            }
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleWZZYShader
            : IPixelShader<SwizzleWZZYShader>
        {
            static
            IPixelShaderTransformImpl? IPixelShader<SwizzleWZZYShader>.CreateTransform(
                in SwizzleWZZYShader shader)
            {
                return
                    PixelShaderTransforms.CreateDefault<SwizzleWZZYShader>(
                        in shader);
            }

            public Float4 Execute()
            {
                // For an input of (0.1, 0.2, 0.3, 0.4), this returns (0.4, 0.3, 0.3, 0.2), which
                // moves W into the first channel.
                return D2D.GetInput(0).WZZY;
            }
        }
    }
}
