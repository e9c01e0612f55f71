/*
 * Defines three Direct2D pixel shaders that all send input X to output Z and input Y to output
 * alpha. They differ in how the first two slots are filled: from input Y and W, from Z and W, or
 * from W twice. Each declares one simple point-filtered input with trivial sampling, so Execute
 * reads the pixel at its own position. Each takes its transform from
 * PixelShaderTransforms.CreateDefault through an explicit IPixelShader implementation. Because
 * output alpha equals input green, an opaque input (0.5, 0.3, 0.1, 1.0) comes out with alpha 0.3.
 */
using ComputeSharp;
using ComputeSharp.D2D1;
using System.Collections.Frozen;
using System.Collections.Immutable;
using System.Numerics;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.DirectX.D2D1;
using static TerraFX.Interop.Windows.D3D11;
using static TerraFX.Interop.DirectX.D3D_DRIVER_TYPE;
using static TerraFX.Interop.DirectX.DXGI;

namespace PaintDotNet.Direct2D1.Effects
{
    internal static partial class PixelSwizzleTransform
    {
        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(index: 0, filter: D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleYWXYShader : IPixelShader<SwizzleYWXYShader>
        {
            /// <summary>
            /// Reachable only through IPixelShader&lt;SwizzleYWXYShader&gt;; the shader passes
            /// itself to CreateDefault by in reference.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<SwizzleYWXYShader>.CreateTransform(in SwizzleYWXYShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            public Float4 Execute()
            {
                // Output takes input Y, W, X, Y, so input Y fills both X and W and input Z is
                // dropped; (0.1, 0.2, 0.3, 0.4) becomes (0.2, 0.4, 0.1, 0.2).
                return D2D.GetInput(0).YWXY;
            }
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(index: 0, filter: D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleZWXYShader : IPixelShader<SwizzleZWXYShader>
        {
            /// <summary>
            /// Built the same way as SwizzleYWXYShader's transform.
            /// </summary>
            static IPixelShaderTransformImpl IPixelShader<SwizzleZWXYShader>.CreateTransform(in SwizzleZWXYShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            public Float4 Execute()
            {
                // Swaps the XY and ZW pairs without copying or dropping a channel; (0.1, 0.2, 0.3,
                // 0.4) becomes (0.3, 0.4, 0.1, 0.2).
                return D2D.GetInput(0).ZWXY;
            }
        }

        [D2DInputCount(1)]
        [D2DInputSimple(0)]
        [D2DInputDescription(index: 0, filter: D2D1Filter.MinMagMipPoint)]
        [D2DPixelOptions(D2D1PixelOptions.TrivialSampling)]
        [D2DGeneratedPixelShaderDescriptor]
        internal readonly partial struct SwizzleWWXYShader : IPixelShader<SwizzleWWXYShader>
        {
            static IPixelShaderTransformImpl IPixelShader<SwizzleWWXYShader>.CreateTransform(in SwizzleWWXYShader shader)
            {
                return PixelShaderTransforms.CreateDefault(in shader);
            }

            public Float4 Execute()
            {
                // Input W fills both X and Y and input Z is dropped; (0.1, 0.2, 0.3, 0.4) becomes
                // (0.4, 0.4, 0.1, 0.2).
                return D2D.GetInput(0).WWXY;
            }
        }
    }
}
