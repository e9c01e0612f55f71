/*
 * Defines three single-input Direct2D pixel shaders, built with ComputeSharp.D2D1, that each
 * return the input pixel with its four channels reordered by a fixed swizzle. Each shader's
 * CreateTransform passes the shader value to PixelShaderTransforms.CreateDefault. The XXYZ and
 * WWXZ shaders also expose a stdcall entry point that native code can call to create an effect for
 * that shader type. Point filtering and trivial sampling mean each output pixel is read only from
 * the input pixel at the same position.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using PaintDotNet.Direct2D1.Effects.Pixel;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.CLSID;
using PointF = System.Drawing.PointF;
using RectF = System.Drawing.RectangleF;
using SizeF = System.Drawing.SizeF;

namespace PaintDotNet.Direct2D1.Effects
{
    internal static partial class PixelSwizzleTransform
    {
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleXXYZShader : IPixelShader<SwizzleXXYZShader>
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleXXYZShader>.CreateTransform(in SwizzleXXYZShader shader)
            {
                return PixelShaderTransforms.CreateDefault<SwizzleXXYZShader>(in shader);
            }

            public Float4 Execute()
            {
                // Output is (x, x, y, z), so input w is dropped; for example (0.1, 0.2, 0.3, 0.4)
                // becomes (0.1, 0.1, 0.2, 0.3).
                return D2D.GetInput(0).XXYZ;
            }

            /// <summary>
            /// UnmanagedCallersOnly means this method can be reached only through a native function
            /// pointer, not called directly from managed code.
            /// </summary>
            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateNativeEffect(void** effectImpl)
            {
                // The created effect is written through effectImpl, and the int status from
                // CreateEffectUnsafe is returned unchanged.
                return ComputeSharp.D2D1.Interop.D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleXXYZShader>(effectImpl);
            }
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleYXYZShader : IPixelShader<SwizzleYXYZShader>
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleYXYZShader>.CreateTransform(in SwizzleYXYZShader shader)
            {
                return PixelShaderTransforms.CreateDefault<SwizzleYXYZShader>(in shader);
            }

            public Float4 Execute()
            {
                // For example (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.1, 0.2, 0.3).
                return D2D.GetInput(0).YXYZ;
            }
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(0, D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleWWXZShader : IPixelShader<SwizzleWWXZShader>
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleWWXZShader>.CreateTransform(in SwizzleWWXZShader shader)
            {
                return PixelShaderTransforms.CreateDefault<SwizzleWWXZShader>(in shader);
            }

            public Float4 Execute()
            {
                // Input w fills the first two channels; for example (0.1, 0.2, 0.3, 0.4) becomes
                // (0.4, 0.4, 0.1, 0.3).
                return D2D.GetInput(0).WWXZ;
            }

            [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
            internal static unsafe int CreateNativeEffect(void** effectImpl)
            {
                return ComputeSharp.D2D1.Interop.D2D1PixelShaderEffect.CreateEffectUnsafe<SwizzleWWXZShader>(effectImpl);
            }
        }
    }
}
